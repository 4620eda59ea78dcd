/*
 * Holds the data behind writing or showing one timeline feed entry, as a single instance created
 * on first read of Get. Every value is kept in an EZData Property<T> and exposed both as that
 * object and as a plain property reading and writing through it. The values fall into groups, each
 * paired with a flag: IsLevelup, IsRequest, IsItemSlot, IsObjectLevel, IsDyeColor, IsAchieve,
 * IsMarket and IsField. Init clears those flags, IsOpenContent and three description strings. The
 * other values keep what was last assigned until a caller overwrites them, so a caller preparing a
 * new entry should run Init first and then set the fields it needs.
 */
namespace ZenteDex.GameContext
{
    using EZData;
    using UnityEngine;

    public class CDTimelineWrite : Context
    {
        /// <summary>
        /// Null until Get is first read, then the single instance for the rest of the process.
        /// Values stored in it outlive any one screen.
        /// </summary>
        private static CDTimelineWrite m_instance = null;
        public static CDTimelineWrite Get
        {
            get
            {
                // Lazy creation means the first reader pays for constructing the Property objects.
                // Every later reader gets the same object back, with whatever state earlier
                // callers left in it.
                if (m_instance == null)
                {
                    m_instance = new CDTimelineWrite();
                }
                    
                return m_instance;
            }
        }

        /// <summary>
        /// Holds an int, and nothing here limits its range or ties it to the flags below. Init does
        /// not reset it.
        /// </summary>
        private readonly Property<int> _privateGameFeedProperty = new Property<int>();
        public Property<int> GameFeedProperty { get { return _privateGameFeedProperty; } }
        public int GameFeed
        {
            get
            {
                return GameFeedProperty.GetValue();
            }
            set
            {
                GameFeedProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Separate storage from CDTimeline.IsWrite, even though both names match. Setting one does
        /// not change the other, and Init does not clear this one.
        /// </summary>
        private readonly Property<bool> _privateIsWriteProperty = new Property<bool>();
        public Property<bool> IsWriteProperty { get { return _privateIsWriteProperty; } }
        public bool IsWrite
        {
            get
            {
                return IsWriteProperty.GetValue();
            }
            set
            {
                IsWriteProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Title is not cleared by Init, unlike Desc. A new entry still shows the previous title
        /// until a caller assigns one.
        /// </summary>
        private readonly Property<string> _privateTitleProperty = new Property<string>();
        public Property<string> TitleProperty { get { return _privateTitleProperty; } }
        public string Title
        {
            get
            {
                return TitleProperty.GetValue();
            }
            set
            {
                TitleProperty.SetValue(value);
            }
        }

        /// <summary>
        /// An int, like MarketItemPrice further down, but stored separately from it. Writing one
        /// leaves the other as it was.
        /// </summary>
        private readonly Property<int> _privatePriceProperty = new Property<int>();
        public Property<int> PriceProperty { get { return _privatePriceProperty; } }
        public int Price
        {
            get
            {
                return PriceProperty.GetValue();
            }
            set
            {
                PriceProperty.SetValue(value);
            }
        }

        /// <summary>
        /// A count stored as an int. It is separate from CDTimeline.RemainText, and Init does not
        /// reset it.
        /// </summary>
        private readonly Property<int> _privateRemainTextProperty = new Property<int>();
        public Property<int> RemainTextProperty { get { return _privateRemainTextProperty; } }
        public int RemainText
        {
            get
            {
                return RemainTextProperty.GetValue();
            }
            set
            {
                RemainTextProperty.SetValue(value);
            }
        }

        /// <summary>
        /// UpGradeLv, Levelup and UpgradeItemLevel are three distinct ints with separate storage.
        /// Code that sets one does not change the others, so each must be assigned on its own.
        /// </summary>
        private readonly Property<int> _privateUpGradeLvProperty = new Property<int>();
        public Property<int> UpGradeLvProperty { get { return _privateUpGradeLvProperty; } }
        public int UpGradeLv
        {
            get
            {
                return UpGradeLvProperty.GetValue();
            }
            set
            {
                UpGradeLvProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Cleared to string.Empty by Init, together with ItemName and ItemDesc. A reset entry
        /// reads as empty strings, not null.
        /// </summary>
        private readonly Property<string> _privateDescProperty = new Property<string>();
        public Property<string> DescProperty { get { return _privateDescProperty; } }
        public string Desc
        {
            get
            {
                return DescProperty.GetValue();
            }
            set
            {
                DescProperty.SetValue(value);
            }
        }

        private readonly Property<string> _privateItemNameProperty = new Property<string>();
        public Property<string> ItemNameProperty { get { return _privateItemNameProperty; } }
        public string ItemName
        {
            get
            {
                return ItemNameProperty.GetValue();
            }
            set
            {
                ItemNameProperty.SetValue(value);
            }
        }

        private readonly Property<string> _privateItemDescProperty = new Property<string>();
        public Property<string> ItemDescProperty { get { return _privateItemDescProperty; } }
        public string ItemDesc
        {
            get
            {
                return ItemDescProperty.GetValue();
            }
            set
            {
                ItemDescProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Init sets this bool to false, but it leaves the int Levelup alone. After a reset,
        /// Levelup may still hold the old number while this flag says the group is off.
        /// </summary>
        private readonly Property<bool> _privateIsLevelupProperty = new Property<bool>();
        public Property<bool> IsLevelupProperty { get { return _privateIsLevelupProperty; } }
        public bool IsLevelup
        {
            get
            {
                return IsLevelupProperty.GetValue();
            }
            set
            {
                IsLevelupProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Flag for the Request_ values below. Init clears only this flag; Request_RewardValue,
        /// Request_Status and the three icon names keep their last values.
        /// </summary>
        private readonly Property<bool> _privateIsRequestProperty = new Property<bool>();
        public Property<bool> IsRequestProperty { get { return _privateIsRequestProperty; } }
        public bool IsRequest
        {
            get
            {
                return IsRequestProperty.GetValue();
            }
            set
            {
                IsRequestProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateIsItemSlotProperty = new Property<bool>();
        public Property<bool> IsItemSlotProperty { get { return _privateIsItemSlotProperty; } }
        public bool IsItemSlot
        {
            get
            {
                return IsItemSlotProperty.GetValue();
            }
            set
            {
                IsItemSlotProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Init sets IsOpenContent to false but does not touch IsOpenContentMore. The two can
        /// therefore end up with different values after a reset.
        /// </summary>
        private readonly Property<bool> _privateIsOpenContentProperty = new Property<bool>();
        public Property<bool> IsOpenContentProperty { get { return _privateIsOpenContentProperty; } }
        public bool IsOpenContent
        {
            get
            {
                return IsOpenContentProperty.GetValue();
            }
            set
            {
                IsOpenContentProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateIsOpenContentMoreProperty = new Property<bool>();
        public Property<bool> IsOpenContentMoreProperty { get { return _privateIsOpenContentMoreProperty; } }
        public bool IsOpenContentMore
        {
            get
            {
                return IsOpenContentMoreProperty.GetValue();
            }
            set
            {
                IsOpenContentMoreProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateIsObjectLevelProperty = new Property<bool>();
        public Property<bool> IsObjectLevelProperty { get { return _privateIsObjectLevelProperty; } }
        public bool IsObjectLevel
        {
            get
            {
                return IsObjectLevelProperty.GetValue();
            }
            set
            {
                IsObjectLevelProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Flag for DyeColorName and the three Color values below. Init clears the flag and leaves
        /// the name and colors as they were.
        /// </summary>
        private readonly Property<bool> _privateIsDyeColorProperty = new Property<bool>();
        public Property<bool> IsDyeColorProperty { get { return _privateIsDyeColorProperty; } }
        public bool IsDyeColor
        {
            get
            {
                return IsDyeColorProperty.GetValue();
            }
            set
            {
                IsDyeColorProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateIsAchieveProperty = new Property<bool>();
        public Property<bool> IsAchieveProperty { get { return _privateIsAchieveProperty; } }
        public bool IsAchieve
        {
            get
            {
                return IsAchieveProperty.GetValue();
            }
            set
            {
                IsAchieveProperty.SetValue(value);
            }
        }
        
        private readonly Property<bool> _privateIsMarketProperty = new Property<bool>();
        public Property<bool> IsMarketProperty { get { return _privateIsMarketProperty; } }
        public bool IsMarket
        {
            get
            {
                return IsMarketProperty.GetValue();
            }
            set
            {
                IsMarketProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateIsFieldProperty = new Property<bool>();
        public Property<bool> IsFieldProperty { get { return _privateIsFieldProperty; } }
        public bool IsField
        {
            get
            {
                return IsFieldProperty.GetValue();
            }
            set
            {
                IsFieldProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Request_RewardValue and Request_Status are plain ints. Nothing here checks them against
        /// IsRequest or limits their range.
        /// </summary>
        private readonly Property<int> _privateRequest_RewardValueProperty = new Property<int>();
        public Property<int> Request_RewardValueProperty { get { return _privateRequest_RewardValueProperty; } }
        public int Request_RewardValue
        {
            get
            {
                return Request_RewardValueProperty.GetValue();
            }
            set
            {
                Request_RewardValueProperty.SetValue(value);
            }
        }

        private readonly Property<int> _privateRequest_StatusProperty = new Property<int>();
        public Property<int> Request_StatusProperty { get { return _privateRequest_StatusProperty; } }
        public int Request_Status
        {
            get
            {
                return Request_StatusProperty.GetValue();
            }
            set
            {
                Request_StatusProperty.SetValue(value);
            }
        }

        /// <summary>
        /// There are three separate icon-name strings: Request_Iconname, Request_IconnameA and
        /// Request_IconnameB. Each has its own Property and must be set on its own.
        /// </summary>
        private readonly Property<string> _privateRequest_IconnameProperty = new Property<string>();
        public Property<string> Request_IconnameProperty { get { return _privateRequest_IconnameProperty; } }
        public string Request_Iconname
        {
            get
            {
                return Request_IconnameProperty.GetValue();
            }
            set
            {
                Request_IconnameProperty.SetValue(value);
            }
        }

        private readonly Property<string> _privateRequest_IconnameAProperty = new Property<string>();
        public Property<string> Request_IconnameAProperty { get { return _privateRequest_IconnameAProperty; } }
        public string Request_IconnameA
        {
            get
            {
                return Request_IconnameAProperty.GetValue();
            }
            set
            {
                Request_IconnameAProperty.SetValue(value);
            }
        }

        private readonly Property<string> _privateRequest_IconnameBProperty = new Property<string>();
        public Property<string> Request_IconnameBProperty { get { return _privateRequest_IconnameBProperty; } }
        public string Request_IconnameB
        {
            get
            {
                return Request_IconnameBProperty.GetValue();
            }
            set
            {
                Request_IconnameBProperty.SetValue(value);
            }
        }

        private readonly Property<int> _privateLevelupProperty = new Property<int>();
        public Property<int> LevelupProperty { get { return _privateLevelupProperty; } }
        public int Levelup
        {
            get
            {
                return LevelupProperty.GetValue();
            }
            set
            {
                LevelupProperty.SetValue(value);
            }
        }

        /// <summary>
        /// An int paired in meaning with the IsField flag. Init clears IsField but leaves ZoneID
        /// unchanged.
        /// </summary>
        private readonly Property<int> _privateZoneIDProperty = new Property<int>();
        public Property<int> ZoneIDProperty { get { return _privateZoneIDProperty; } }
        public int ZoneID
        {
            get
            {
                return ZoneIDProperty.GetValue();
            }
            set
            {
                ZoneIDProperty.SetValue(value);
            }
        }

        private readonly Property<int> _privateUpgradeItemLevelProperty = new Property<int>();
        public Property<int> UpgradeItemLevelProperty { get { return _privateUpgradeItemLevelProperty; } }
        public int UpgradeItemLevel
        {
            get
            {
                return UpgradeItemLevelProperty.GetValue();
            }
            set
            {
                UpgradeItemLevelProperty.SetValue(value);
            }
        }

        private readonly Property<string> _privateDyeColorNameProperty = new Property<string>();
        public Property<string> DyeColorNameProperty { get { return _privateDyeColorNameProperty; } }
        public string DyeColorName
        {
            get
            {
                return DyeColorNameProperty.GetValue();
            }
            set
            {
                DyeColorNameProperty.SetValue(value);
            }
        }

        /// <summary>
        /// UnityEngine.Color is a struct, so the getter returns a copy. A statement like
        /// DyeSkinColorA.r = 1 does not compile. Copy the value, change the channel and assign the
        /// whole Color back so SetValue runs.
        /// </summary>
        private readonly Property<Color> _privateDyeSkinColorAProperty = new Property<Color>();
        public Property<Color> DyeSkinColorAProperty { get { return _privateDyeSkinColorAProperty; } }
        public Color DyeSkinColorA
        {
            get
            {
                return DyeSkinColorAProperty.GetValue();
            }
            set
            {
                DyeSkinColorAProperty.SetValue(value);
            }
        }

        private readonly Property<Color> _privateDyeSkinColorBProperty = new Property<Color>();
        public Property<Color> DyeSkinColorBProperty { get { return _privateDyeSkinColorBProperty; } }
        public Color DyeSkinColorB
        {
            get
            {
                return DyeSkinColorBProperty.GetValue();
            }
            set
            {
                DyeSkinColorBProperty.SetValue(value);
            }
        }

        private readonly Property<Color> _privateDyeIconColorProperty = new Property<Color>();
        public Property<Color> DyeIconColorProperty { get { return _privateDyeIconColorProperty; } }
        public Color DyeIconColor
        {
            get
            {
                return DyeIconColorProperty.GetValue();
            }
            set
            {
                DyeIconColorProperty.SetValue(value);
            }
        }

        
        /// <summary>
        /// AchieveTitle, AchieveDesc, AchieveFeedDesc and AchieveIcon are strings paired with the
        /// IsAchieve flag. Init clears only the flag, not these texts.
        /// </summary>
        private readonly Property<string> _privateAchieveTitleProperty = new Property<string>();
        public Property<string> AchieveTitleProperty { get { return _privateAchieveTitleProperty; } }
        public string AchieveTitle
        {
            get
            {
                return AchieveTitleProperty.GetValue();
            }
            set
            {
                AchieveTitleProperty.SetValue(value);
            }
        }

        
        private readonly Property<string> _privateAchieveDescProperty = new Property<string>();
        public Property<string> AchieveDescProperty { get { return _privateAchieveDescProperty; } }
        public string AchieveDesc
        {
            get
            {
                return AchieveDescProperty.GetValue();
            }
            set
            {
                AchieveDescProperty.SetValue(value);
            }
        }

        
        private readonly Property<string> _privateAchieveFeedDescProperty = new Property<string>();
        public Property<string> AchieveFeedDescProperty { get { return _privateAchieveFeedDescProperty; } }
        public string AchieveFeedDesc
        {
            get
            {
                return AchieveFeedDescProperty.GetValue();
            }
            set
            {
                AchieveFeedDescProperty.SetValue(value);
            }
        }

        
        private readonly Property<string> _privateAchieveIconProperty = new Property<string>();
        public Property<string> AchieveIconProperty { get { return _privateAchieveIconProperty; } }
        public string AchieveIcon
        {
            get
            {
                return AchieveIconProperty.GetValue();
            }
            set
            {
                AchieveIconProperty.SetValue(value);
            }
        }
        
        /// <summary>
        /// MarketItemCount and MarketItemPrice are ints paired with IsMarket. Neither is reset by
        /// Init, and nothing here relates the two, for example by checking that the count is
        /// positive.
        /// </summary>
        private readonly Property<int> _privateMarketItemCountProperty = new Property<int>();
        public Property<int> MarketItemCountProperty { get { return _privateMarketItemCountProperty; } }
        public int MarketItemCount
        {
            get
            {
                return MarketItemCountProperty.GetValue();
            }
            set
            {
                MarketItemCountProperty.SetValue(value);
            }
        }

        private readonly Property<int> _privateMarketItemPriceProperty = new Property<int>();
        public Property<int> MarketItemPriceProperty { get { return _privateMarketItemPriceProperty; } }
        public int MarketItemPrice
        {
            get
            {
                return MarketItemPriceProperty.GetValue();
            }
            set
            {
                MarketItemPriceProperty.SetValue(value);
            }
        }
        
        private readonly Property<string> _privateShareTextProperty = new Property<string>();
        public Property<string> ShareTextProperty { get { return _privateShareTextProperty; } }
        public string ShareText
        {
            get
            {
                return ShareTextProperty.GetValue();
            }
            set
            {
                ShareTextProperty.SetValue(value);
            }
        }

        private readonly Property<string> _privateShareNickNameProperty = new Property<string>();
        public Property<string> ShareNickNameProperty { get { return _privateShareNickNameProperty; } }
        public string ShareNickName
        {
            get
            {
                return ShareNickNameProperty.GetValue();
            }
            set
            {
                ShareNickNameProperty.SetValue(value);
            }
        }

        /// <summary>
        /// ShareLevel and ShareTime are stored as strings, not numbers. Any formatting of a level
        /// or time must happen before assignment.
        /// </summary>
        private readonly Property<string> _privateShareLevelProperty = new Property<string>();
        public Property<string> ShareLevelProperty { get { return _privateShareLevelProperty; } }
        public string ShareLevel
        {
            get
            {
                return ShareLevelProperty.GetValue();
            }
            set
            {
                ShareLevelProperty.SetValue(value);
            }
        }

        private readonly Property<string> _privateShareTimeProperty = new Property<string>();
        public Property<string> ShareTimeProperty { get { return _privateShareTimeProperty; } }
        public string ShareTime
        {
            get
            {
                return ShareTimeProperty.GetValue();
            }
            set
            {
                ShareTimeProperty.SetValue(value);
            }
        }
        
        /// <summary>
        /// Resets one entry's shared state by writing through the public setters, so each new value
        /// goes into the same Property objects that holders already have. It sets three strings to
        /// string.Empty and nine flags to false. The order does not matter because each line writes
        /// an independent Property. It leaves every other value as it was, including Title, Price,
        /// GameFeed, IsWrite, the Request_ values, the colors, the Achieve texts, the Market counts
        /// and the Share strings.
        /// </summary>
        public void Init()
        {
            Desc = string.Empty;
            ItemName = string.Empty;
            ItemDesc = string.Empty;
            // With all eight group flags and IsOpenContent false after this, a reset entry has no
            // group turned on until a caller sets one.
            IsLevelup = false;
            IsRequest = false;
            IsItemSlot = false;
            IsObjectLevel = false;
            IsDyeColor = false;
            IsAchieve = false;
            IsMarket = false;
            IsField = false;
            IsOpenContent = false;
        }
    }
}
