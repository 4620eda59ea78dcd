/*
 * Singleton bindable context for an achievement-result display: title, grade icon, gold, cash,
 * experience and heart rewards, one reward item with its icons and count, and a share-button flag.
 * Each shown value is an EZData property paired with a plain wrapper, so reads and writes go
 * through the property object that a view can bind to. AchieveID is held in a SafeInt instead of a
 * property, and AchieveInfoTable loads the table row for the current ID lazily. init clears the
 * displayed values to empty or zero, while initTest fills them with fixed sample numbers.
 */
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    public class CDAchieveResult : EZData.Context
    {
        private static CDAchieveResult m_instance = null;

        /// <summary>
        /// Each private property object is created once and never replaced, so bindings to the
        /// public XProperty getters stay valid for the life of the singleton.
        /// </summary>
        private readonly EZData.Property<string> _privateAchieveTitleProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privateGradeIconNameProperty = new EZData.Property<string>();
        private readonly EZData.Property<int> _privateRewGoldProperty = new EZData.Property<int>();
        private readonly EZData.Property<int> _privateRewCashProperty = new EZData.Property<int>();
        private readonly EZData.Property<int> _privateRewExpProperty = new EZData.Property<int>();
        private readonly EZData.Property<int> _privateRewHeartProperty = new EZData.Property<int>();
        private readonly EZData.Property<int> _privateRewItemIdProperty = new EZData.Property<int>();
        private readonly EZData.Property<string> _privateRewItemIconProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privateRewItemIconAProperty = new EZData.Property<string>();
        private readonly EZData.Property<string> _privateRewItemIconBProperty = new EZData.Property<string>();
        private readonly EZData.Property<int> _privateRewItemCntProperty = new EZData.Property<int>();
        /// <summary>
        /// IsBtnShare is reset by neither init nor initTest, so it keeps whatever value it last
        /// had.
        /// </summary>
        private readonly EZData.Property<bool> _privateIsBtnShareProperty = new EZData.Property<bool>();

        /// <summary>
        /// The instance is created lazily on first access and never reset, so shown values persist
        /// between displays until init or the setters overwrite them.
        /// </summary>
        public static CDAchieveResult Get
        {
            get
            {
                if (null == m_instance)
                {
                    m_instance = new CDAchieveResult();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// AchieveID is not a bindable property, so setting it notifies nothing; AchieveInfoTable
        /// picks up the new ID on its next read.
        /// </summary>
        private SafeInt m_AchieveID = new SafeInt();

        public int AchieveID
        {
            get { return m_AchieveID.Get(); }
            set { m_AchieveID.Set(value); }
        }

        /// <summary>
        /// Each XProperty getter hands out the property object for binding, and the plain property
        /// of the same name reads or writes its value.
        /// </summary>
        public EZData.Property<string> AchieveTitleProperty { get { return _privateAchieveTitleProperty; } }
        public string AchieveTitle
        {
            get { return AchieveTitleProperty.GetValue(); }
            set { AchieveTitleProperty.SetValue(value); }
        }

        public EZData.Property<string> GradeIconNameProperty { get { return _privateGradeIconNameProperty; } }
        public string GradeIconName
        {
            get { return GradeIconNameProperty.GetValue(); }
            set { GradeIconNameProperty.SetValue(value); }
        }

        public EZData.Property<int> RewGoldProperty { get { return _privateRewGoldProperty; } }
        public int RewGold
        {
            get { return RewGoldProperty.GetValue(); }
            set { RewGoldProperty.SetValue(value); }
        }

        public EZData.Property<int> RewCashProperty { get { return _privateRewCashProperty; } }
        public int RewCash
        {
            get { return RewCashProperty.GetValue(); }
            set { RewCashProperty.SetValue(value); }
        }

        public EZData.Property<int> RewExpProperty { get { return _privateRewExpProperty; } }
        public int RewExp
        {
            get { return RewExpProperty.GetValue(); }
            set { RewExpProperty.SetValue(value); }
        }

        public EZData.Property<int> RewHeartProperty { get { return _privateRewHeartProperty; } }
        public int RewHeart
        {
            get { return RewHeartProperty.GetValue(); }
            set { RewHeartProperty.SetValue(value); }
        }

        public EZData.Property<int> RewItemIdProperty { get { return _privateRewItemIdProperty; } }
        public int RewItemId
        {
            get { return RewItemIdProperty.GetValue(); }
            set { RewItemIdProperty.SetValue(value); }
        }

        public EZData.Property<string> RewItemIconProperty { get { return _privateRewItemIconProperty; } }
        public string RewItemIcon
        {
            get { return RewItemIconProperty.GetValue(); }
            set { RewItemIconProperty.SetValue(value); }
        }

        public EZData.Property<string> RewItemIconAProperty { get { return _privateRewItemIconAProperty; } }
        public string RewItemIconA
        {
            get { return RewItemIconAProperty.GetValue(); }
            set { RewItemIconAProperty.SetValue(value); }
        }

        public EZData.Property<string> RewItemIconBProperty { get { return _privateRewItemIconBProperty; } }
        public string RewItemIconB
        {
            get { return RewItemIconBProperty.GetValue(); }
            set { RewItemIconBProperty.SetValue(value); }
        }

        public EZData.Property<int> RewItemCntProperty { get { return _privateRewItemCntProperty; } }
        public int RewItemCnt
        {
            get { return RewItemCntProperty.GetValue(); }
            set { RewItemCntProperty.SetValue(value); }
        }

        public EZData.Property<bool> IsBtnShareProperty { get { return _privateIsBtnShareProperty; } }
        public bool IsBtnShare
        {
            get { return IsBtnShareProperty.GetValue(); }
            set { IsBtnShareProperty.SetValue(value); }
        }

        private DBC_AchieveInfoTable mDbcAchieveInfoTable;
        /// <summary>
        /// The cached row is reused only while its AchieveId still equals AchieveID.
        /// </summary>
        public DBC_AchieveInfoTable AchieveInfoTable
        {
            get
            {
                // For example, with row 5 cached and AchieveID set to 7, row 7 is loaded; with
                // AchieveID 0 or below, the cache is set to null without a lookup; and if the
                // lookup returns null, the next read tries again.
                if (mDbcAchieveInfoTable == null || mDbcAchieveInfoTable.AchieveId != AchieveID)
                {
                    if (AchieveID > 0)
                        mDbcAchieveInfoTable = DBC_AchieveInfoTable.GetData(AchieveID);
                    else
                        mDbcAchieveInfoTable = null;
                }

                return mDbcAchieveInfoTable;
            }
        }

        /// <summary>
        /// Resets the displayed text and reward values but leaves AchieveID, IsBtnShare and the
        /// cached table row as they were.
        /// </summary>
        public void init()
        {
            AchieveTitle = string.Empty;
            GradeIconName = string.Empty;
            RewExp = 0;
            RewGold = 0;
            RewCash = 0;
            RewHeart = 0;
            RewItemId = 0;
            RewItemCnt = 0;
            RewItemId = 0;

            RewItemIcon = string.Empty;
            RewItemIconA = string.Empty;
            RewItemIconB = string.Empty;
            RewItemCnt = 0;
        }

        /// <summary>
        /// Fills sample values, titled "test" with exp 100, gold 200, cash 300 and heart 400, and
        /// clears everything else like init.
        /// </summary>
        public void initTest()
        {
            AchieveTitle = "test";
            GradeIconName = string.Empty;
            RewExp = 100;
            RewGold = 200;
            RewCash = 300;
            RewHeart = 400;
            RewItemId = 0;
            RewItemCnt = 0;
            RewItemId = 0;

            RewItemIcon = string.Empty;
            RewItemIconA = string.Empty;
            RewItemIconB = string.Empty;
            RewItemCnt = 0;
        }
    }
}
