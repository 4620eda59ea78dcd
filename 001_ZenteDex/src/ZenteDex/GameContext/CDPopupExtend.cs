/*
 * Holds the state of the expand-capacity popup for three features: inventory, market and
 * dressroom. One shared instance is created on first access of Get and reused, so each setup call
 * through it overwrites the previous popup's title and notice. Each Set...ExtendContext method
 * fills the title and message and finds the next expansion tier. On success it fills the added
 * slot count, price, price icons and CurrPriceType, sets IsSetExtend and returns true. On failure
 * it sets IsSetExtend false and returns false, leaving count, price and icons from any earlier
 * call.
 */
using UnityEngine;
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    public class CDPopupExtend : Context
    {
        #region Singleton
        static CDPopupExtend m_instance = null;
        /// <summary>
        /// Created lazily on first read; the public constructor still allows separate instances
        /// that this property does not hand out.
        /// </summary>
        public static CDPopupExtend Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDPopupExtend();
                }
                return m_instance;
            }
        }
        #endregion

        /// <summary>
        /// Price type of the tier last loaded successfully; failed setups leave it unchanged.
        /// </summary>
        public Ref_PriceType CurrPriceType;
        /// <summary>
        /// Row looked up from the slotExpandId of the last inventory setup, null if that ID was
        /// missing.
        /// </summary>
        private DBC_InventoryExpandData CurrExdata;
        
        #region Popup Context Properties
        private readonly Property<int> _privateExtendCountProperty = new Property<int>();
        public Property<int> ExtendCountProperty
        {
            get { return _privateExtendCountProperty; }
        }
        public int ExtendCount
        {
            get { return ExtendCountProperty.GetValue(); }
            set { ExtendCountProperty.SetValue(value); }
        }

        private readonly Property<int> _privateExtendPriceProperty = new Property<int>();
        public Property<int> ExtendPriceProperty
        {
            get { return _privateExtendPriceProperty; }
        }
        public int ExtendPrice
        {
            get { return ExtendPriceProperty.GetValue(); }
            set { ExtendPriceProperty.SetValue(value); }
        }

        private readonly Property<string> _privateLargeIconNameProperty = new Property<string>();
        public Property<string> LargeIconNameProperty
        {
            get { return _privateLargeIconNameProperty; }
        }
        public string LargeIconName
        {
            get { return LargeIconNameProperty.GetValue(); }
            set { LargeIconNameProperty.SetValue(value); }
        }

        private readonly Property<string> _privateMediumIconNameProperty = new Property<string>();
        public Property<string> MediumIconNameProperty
        {
            get { return _privateMediumIconNameProperty; }
        }
        public string MediumIconName
        {
            get { return MediumIconNameProperty.GetValue(); }
            set { MediumIconNameProperty.SetValue(value); }
        }

        private readonly Property<string> _privateSmallIconNameProperty = new Property<string>();
        public Property<string> SmallIconNameProperty
        {
            get { return _privateSmallIconNameProperty; }
        }
        public string SmallIconName
        {
            get { return SmallIconNameProperty.GetValue(); }
            set { SmallIconNameProperty.SetValue(value); }
        }

        private readonly Property<bool> _privateIsSetExtendProperty = new Property<bool>();
        public Property<bool> IsSetExtendProperty
        {
            get { return _privateIsSetExtendProperty; }
        }
        public bool IsSetExtend
        {
            get { return IsSetExtendProperty.GetValue(); }
            set { IsSetExtendProperty.SetValue(value); }
        }

        private readonly Property<string> _privateNoticeMessageProperty = new Property<string>();
        public Property<string> NoticeMessageProperty
        {
            get { return _privateNoticeMessageProperty; }
        }
        public string NoticeMessage
        {
            get { return NoticeMessageProperty.GetValue(); }
            set { NoticeMessageProperty.SetValue(value); }
        }

        private readonly Property<string> _privateTitleMessageProperty = new Property<string>();
        public Property<string> TitleMessageProperty
        {
            get { return _privateTitleMessageProperty; }
        }
        public string TitleMessage
        {
            get { return TitleMessageProperty.GetValue(); }
            set { TitleMessageProperty.SetValue(value); }
        }
        #endregion

        public CDPopupExtend()
            : base() { }

        /// <summary>
        /// Looks up the row for slotExpandId, asks the net game data whether its InvenId has a next
        /// tier, then reads tier InvenId + 1. The slot count shown is the difference in MaxCnt:
        /// current 40 and next 50 give 10. Only a null noticeMessage selects the default question
        /// text.
        /// </summary>
        public bool SetInventoryExtendContext(int slotExpandId, string noticeMessage = null)
        {
            this.TitleMessage = RsString.Get(Ref_UIString.Title_Inventory_Expand);

            if (noticeMessage != null)
                this.NoticeMessage = noticeMessage;
            else
                this.NoticeMessage = RsString.Get(Ref_GameString.Expand_Inventory_Ask); 

            CurrExdata = DBC_InventoryExpandData.GetData(slotExpandId);
            if (CurrExdata != null)
            {
                if (!RsNetGameData.Get.IsNextInventoryExpandData(CurrExdata.InvenId))
                {
					IsSetExtend = false;
					return false;
				}
                // The next tier is found from the row's InvenId plus one, not from slotExpandId
                // plus one, so this step needs tier rows numbered consecutively by InvenId.
                DBC_InventoryExpandData data = DBC_InventoryExpandData.GetData(CurrExdata.InvenId + 1);
                if (data != null)
                {
                    this.ExtendCount = data.MaxCnt - CurrExdata.MaxCnt;
                    this.ExtendPrice = data.BuyPriceValue;
                    // The price type enum is passed as its int value, which is the key of the
                    // price table.
                    SetBuyPriceIconName((int)data.BuyPriceType);
                    CurrPriceType = data.BuyPriceType;

        			IsSetExtend = true;
        			return true;
        		}
                else
                {
                    // 다음 확장 값이 음슴.
					IsSetExtend = false;
					return false;
				}
            }
            else
            {
                // TBC에서 기초 컬럼 값을 못 찾았음.
				IsSetExtend = false;
        		return false;
        	}
        }


        /// <summary>
        /// Depends entirely on CDMarket's current state: IsPossibleAddSlot must be true and
        /// NextMarketExpandData non-null. AddCnt is used directly as the count rather than as a
        /// difference.
        /// </summary>
        public bool SetMarketExtendContext(string noticeMessage = null)
        {
            this.TitleMessage = RsString.Get(Ref_UIString.Title_Market_Expand);

            if (noticeMessage != null)
                this.NoticeMessage = noticeMessage;
            else
                this.NoticeMessage = RsString.Get(Ref_GameString.Expand_Market_Ask); 

            if (CDMarket.Get.IsPossibleAddSlot && CDMarket.Get.NextMarketExpandData != null)
            {
                this.ExtendCount = CDMarket.Get.NextMarketExpandData.AddCnt;
                this.ExtendPrice = CDMarket.Get.NextMarketExpandData.BuyPriceValue;
                SetBuyPriceIconName((int)CDMarket.Get.NextMarketExpandData.BuyPriceType);
                CurrPriceType = CDMarket.Get.NextMarketExpandData.BuyPriceType;

                IsSetExtend = true;
                return true;
            }

            IsSetExtend = false;
            return false;
        }

        public bool SetDressRoomExtendContext(string noticeMessage = null)
        {

            this.TitleMessage = RsString.Get(Ref_UIString.Title_Dressroom_Expand);

            if (noticeMessage != null)
                this.NoticeMessage = noticeMessage;
            else
                this.NoticeMessage = RsString.Get(Ref_GameString.Expand_Dressroom_Ask);


            // The next dressroom tier is the player's current expand ID plus one: at tier 2 the
            // popup shows row 3, and with no such row it reports failure.
            int NextDressRoomExpandDataID = RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID + 1;
            DBC_DressroomExpandData data = DBC_DressroomExpandData.GetData(NextDressRoomExpandDataID);
            if (data != null)
            {
                this.ExtendCount = data.AddCnt;
                this.ExtendPrice = data.BuyPriceValue;
                CurrPriceType = data.BuyPriceType;
                SetBuyPriceIconName((int)CurrPriceType);

                IsSetExtend = true;
                return true;
            }

            IsSetExtend = false;
            return false;
        }

        /// <summary>
        /// Maps a price type to its large, medium and small icon names through the price table. A
        /// missing row only logs, so the icon names keep their previous values.
        /// </summary>
        public void SetBuyPriceIconName(int BuyPriceType)
        {
            DBC_PriceType data = DBC_PriceType.GetData(BuyPriceType);
            if (data != null)
            {
                this.LargeIconName = data.LargeIcon;
                this.MediumIconName = data.MediumIcon;
                this.SmallIconName = data.SmallIcon;
            }
            else
            {
                RsDebug.LogError("CDInventoryExtend.SetBuyPriceIconName() DBC_PriceType.GetData({0}) is Null!", BuyPriceType);
            }
        }
    }
}
