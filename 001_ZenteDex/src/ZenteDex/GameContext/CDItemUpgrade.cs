/*
 * Drives the item-upgrade window from one shared instance reached through Get. SetItemUpgradeUI
 * takes the placed object being upgraded and asks the game data for the next grade in the same
 * item group. It then fills name, description, grade, deco point, price, growth time and material
 * slots, either from that next grade or, at max grade, from the current item. Material slots are
 * built into ItemMaterialSlotList through CDItemMaterialSlot.SetItemMaterialSlot.
 * SetIsPossibleUpgrade then scans that list together with IsRangeDecoPoint. UpdateUIByItemChange
 * repeats only the material rebuild and that check, relying on the nextItemData kept from the last
 * setup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.GameContext
{
    public class CDItemUpgrade : EZData.Context
    {
        #region Instance
        /// <summary>
        /// Created on the first Get and kept in a static field, so every caller of Get shares the
        /// same fields from one window opening to the next.
        /// </summary>
        static CDItemUpgrade m_instance = null;
        public static CDItemUpgrade Get
        {
            get
            {
                if (null == m_instance)
                {
                    m_instance = new CDItemUpgrade();
                }
                return m_instance;
            }
        }
        #endregion Instance

        #region Property
        readonly EZData.Property<string> _privateItemNameProperty = new EZData.Property<string>();
        public EZData.Property<string> ItemNameProperty { get { return _privateItemNameProperty; } }
        public string ItemName
        {
            get { return ItemNameProperty.GetValue(); }
            set { ItemNameProperty.SetValue(value); }
        }

        readonly EZData.Property<string> _privateItemDescProperty = new EZData.Property<string>();
        public EZData.Property<string> ItemDescProperty { get { return _privateItemDescProperty; } }
        public string ItemDesc
        {
            get { return ItemDescProperty.GetValue(); }
            set { ItemDescProperty.SetValue(value); }
        }
        readonly EZData.Property<string> _privateItemGradeProperty = new EZData.Property<string>();
        public EZData.Property<string> ItemGradeProperty { get { return _privateItemGradeProperty; } }
        public string ItemGrade
        {
            get { return ItemGradeProperty.GetValue(); }
            set { ItemGradeProperty.SetValue(value); }
        }
        readonly EZData.Property<string> _privateItemNextGradeProperty = new EZData.Property<string>();
        public EZData.Property<string> ItemNextGradeProperty { get { return _privateItemNextGradeProperty; } }
        public string ItemNextGrade
        {
            get { return ItemNextGradeProperty.GetValue(); }
            set { ItemNextGradeProperty.SetValue(value); }
        }
        readonly EZData.Property<string> _privateItemDecoPointProperty = new EZData.Property<string>();
        public EZData.Property<string> ItemDecoPointProperty { get { return _privateItemDecoPointProperty; } }
        public string ItemDecoPoint
        {
            get { return ItemDecoPointProperty.GetValue(); }
            set { ItemDecoPointProperty.SetValue(value); }
        }
        readonly EZData.Property<string> _privateItemNextDecoPointProperty = new EZData.Property<string>();
        public EZData.Property<string> ItemNextDecoPointProperty { get { return _privateItemNextDecoPointProperty; } }
        public string ItemNextDecoPoint
        {
            get { return ItemNextDecoPointProperty.GetValue(); }
            set { ItemNextDecoPointProperty.SetValue(value); }
        }
        readonly PropertySafeInt _privateItemUpgradePriceProperty = new PropertySafeInt();
        public PropertySafeInt ItemUpgradePriceProperty { get { return _privateItemUpgradePriceProperty; } }
        public int ItemUpgradePrice
        {
            get { return ItemUpgradePriceProperty.GetValue(); }
            set { ItemUpgradePriceProperty.SetValue(value); }
        }
        readonly EZData.Property<bool> _privateEnoughPriceProperty = new EZData.Property<bool>();
        public EZData.Property<bool> EnoughPriceProperty { get { return _privateEnoughPriceProperty; } }
        public bool EnoughPrice
        {
            get { return EnoughPriceProperty.GetValue(); }
            set { EnoughPriceProperty.SetValue(value); }
        }
        readonly EZData.Property<string> _privateLargeIconNameProperty = new EZData.Property<string>();
        public EZData.Property<string> LargeIconNameProperty { get { return _privateLargeIconNameProperty; } }
        public string LargeIconName
        {
            get { return LargeIconNameProperty.GetValue(); }
            set { LargeIconNameProperty.SetValue(value); }
        }
        readonly EZData.Property<string> _privateMediumIconNameProperty = new EZData.Property<string>();
        public EZData.Property<string> MediumIconNameProperty { get { return _privateMediumIconNameProperty; } }
        public string MediumIconName
        {
            get { return MediumIconNameProperty.GetValue(); }
            set { MediumIconNameProperty.SetValue(value); }
        }
        readonly EZData.Property<string> _privateSmallIconNameProperty = new EZData.Property<string>();
        public EZData.Property<string> SmallIconNameProperty { get { return _privateSmallIconNameProperty; } }
        public string SmallIconName
        {
            get { return SmallIconNameProperty.GetValue(); }
            set { SmallIconNameProperty.SetValue(value); }
        }
        readonly EZData.Property<bool> _privateIsRangeDecoPointProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsRangeDecoPointProperty { get { return _privateIsRangeDecoPointProperty; } }
        public bool IsRangeDecoPoint
        {
            get { return IsRangeDecoPointProperty.GetValue(); }
            set { IsRangeDecoPointProperty.SetValue(value); }
        }
        readonly EZData.Property<string> _privateGrowthTimeTextProperty = new EZData.Property<string>();
        public EZData.Property<string> GrowthTimeTextProperty { get { return _privateGrowthTimeTextProperty; } }
        public string GrowthTimeText
        {
            get { return GrowthTimeTextProperty.GetValue(); }
            set { GrowthTimeTextProperty.SetValue(value); }
        }
        readonly EZData.Property<bool> _privateIsPossibleUpgradeProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsPossibleUpgradeProperty { get { return _privateIsPossibleUpgradeProperty; } }
        public bool IsPossibleUpgrade
        {
            get { return IsPossibleUpgradeProperty.GetValue(); }
            set { IsPossibleUpgradeProperty.SetValue(value); }
        }
        readonly EZData.Property<bool> _privateIsShowLargeSlotBGProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsShowLargeSlotBGProperty { get { return _privateIsShowLargeSlotBGProperty; } }
        public bool IsShowLargeSlotBG
        {
            get { return IsShowLargeSlotBGProperty.GetValue(); }
            set { IsShowLargeSlotBGProperty.SetValue(value); }
        }
        readonly EZData.Property<bool> _privateIsShowSmallSlotBGProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsShowSmallSlotBGProperty { get { return _privateIsShowSmallSlotBGProperty; } }
        public bool IsShowSmallSlotBG
        {
            get { return IsShowSmallSlotBGProperty.GetValue(); }
            set { IsShowSmallSlotBGProperty.SetValue(value); }
        }
        readonly EZData.Property<bool> _privateIsExistMaterialProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsExistMaterialProperty { get { return _privateIsExistMaterialProperty; } }
        public bool IsExistMaterial
        {
            get { return IsExistMaterialProperty.GetValue(); }
            set { IsExistMaterialProperty.SetValue(value); }
        }
        #endregion Property

        #region MemberVariable
        /// <summary>
        /// The last object passed to SetItemUpgradeUI. It is stored before the next-grade lookup,
        /// so it is kept even when that lookup fails.
        /// </summary>
        public CDFieldObject CraftingObject;
        public CDCommonItemInfo TopItemInfo;
        /// <summary>
        /// The next grade's row from the last setup, or null at max grade; UpdateUIByItemChange
        /// does nothing while it is null. An error return from the grade lookup leaves the previous
        /// value in place.
        /// </summary>
        GameData.DBC_ItemData nextItemData;
        public GameData.DBC_ItemData NextItemData { get { return nextItemData; } }
        public List<CDItemMaterialSlot> ItemMaterialSlotList = new List<CDItemMaterialSlot>();
        /// <summary>
        /// Result of the last SetIsPossibleUpgrade scan; true when no material slot lacks items.
        /// </summary>
        public bool EnoughMaterial;
        #endregion MemberVariable

        #region Function
        /// <summary>
        /// Both null checks run before any field changes, so a bad object leaves the window showing
        /// its previous contents.
        /// </summary>
        public void SetItemUpgradeUI(CDFieldObject CraftingObject, RsUICommonItemInfo TopInfo, RsUIItemMaterialSlot[] ItemMaterialSlots)
        {
            if (null == CraftingObject)
            {
                RsDebug.LogError(eRsDebug.UI, "CDItemUpgrade.SetItemUpgradeUI() Item Is Null");
                return;
            }
            
            if(null == CraftingObject.ItemData)
            {
                RsDebug.LogError(eRsDebug.UI, "CDItemUpgrade.SetItemUpgradeUI() Item.ItemData Is Null");
                return;
            }

            this.CraftingObject = CraftingObject;

            // Looks up the item of the same ItemGroupId at one grade higher, so a grade-2 item
            // asks for grade 3. The result is -1 for an unknown group, 0 when no higher grade
            // exists, or otherwise the next item's ID.
            int NextItemID = RsNetGameData.Get.GetNextGradeItemID(CraftingObject.ItemData.ItemGroupId, CraftingObject.ItemData.Grade + 1);
            // 에러
            if (-1 == NextItemID)
            {
                RsDebug.LogError(eRsDebug.UI, "CDItemUpgrade.SetItemUpgradeUI() ItemGroupID:{0} Is not Contain.", CraftingObject.ItemData.ItemGroupId);
                return;
            }
            // 다음 등급이 있다.
            else if (0 != NextItemID)
            {
                nextItemData = GameData.DBC_ItemData.GetData(NextItemID);

                // TopItemInfo is created on first use, then re-filled from the next grade's row
                // before being bound to the TopInfo view.
                if (TopItemInfo == null) TopItemInfo = new CDCommonItemInfo();
                TopItemInfo.SetItemDataInfo(TopInfo, nextItemData);
                TopInfo.SetContext(TopItemInfo);
                ItemNextGrade = nextItemData.Grade.ToString();
                ItemNextDecoPoint = nextItemData.DecoPoint.ToString();
                ItemName = nextItemData.Name;
                ItemDesc = RsString.GetWithFormat(nextItemData.Desc);
                // A negative gap means the upgrade lowers the deco point. In that case the
                // player's total is recalculated with the next item's ID and this object's client
                // key, and the upgrade is in range only if the result is 0 or more. For example,
                // next 10 against current 15 gives -5 and triggers the check, while an equal or
                // higher point is always in range.
                int DecoPointGap = nextItemData.DecoPoint - CraftingObject.ItemData.DecoPoint;
                if (DecoPointGap < 0)
                    IsRangeDecoPoint = RsGlobalUserMgr.Get.MyData.GetCalculateDecoPoint(nextItemData.ItemId, null, null, new long[] { CraftingObject.FieldObject_ClientKey }) >= 0 ? true : false;
                else
                    IsRangeDecoPoint = true;

                // GrowthTime is read as seconds and split into parts: 3725 gives 0 days, 1 hour, 2
                // minutes and 5 seconds.
                var span = new System.TimeSpan(0, 0, 0, nextItemData.GrowthTime);
                GrowthTimeText = RsUtil.GetLabelTime(span.Days, span.Hours, span.Minutes, span.Seconds);

                SetBuyPriceIconName((int)nextItemData.BuyPriceType);
                ItemUpgradePrice = nextItemData.BuyPriceValue;

                // EnoughPrice takes the bool returned by PaymentPrice for the next grade's price
                // type and value. It is not part of the IsPossibleUpgrade result.
                EnoughPrice = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(nextItemData.BuyPriceType, ItemUpgradePrice, true);

                CDItemMaterialSlot.SetItemMaterialSlot(ItemMaterialSlots,
                                                       nextItemData.ReqItemIdArray,
                                                       nextItemData.ReqItemValueArray,
                                                       ref ItemMaterialSlotList);

                SetMaterialPosition(ItemMaterialSlots, nextItemData);

                // IsExistMaterial reflects whether the grade has any requirements, not whether the
                // player holds them.
                IsExistMaterial = nextItemData.ReqItemIdArray.Length > 0;
                
                // Runs last because it reads both the freshly built ItemMaterialSlotList and the
                // IsRangeDecoPoint set above.
                SetIsPossibleUpgrade();
            }
            // 최대 등급이다.
            else
            {
                // At max grade, material slots show the current item's own requirements, upgrading
                // is disabled, and price and growth time keep earlier values.
                nextItemData = null;
                // IsRangeDecoPoint and EnoughMaterial are not touched in this branch;
                // IsPossibleUpgrade is forced to false directly.
                IsPossibleUpgrade = false;
                // The next-grade fields show "MAX" and an empty deco point, while the name and
                // description switch to the current item.
                ItemNextGrade = "MAX";
                ItemNextDecoPoint = string.Empty;
                ItemName = CraftingObject.ItemData.Name;
                ItemDesc = RsString.GetWithFormat(CraftingObject.ItemData.Desc);
                // Because nextItemData is now null, UpdateUIByItemChange will not refresh these
                // slots later.
                CDItemMaterialSlot.SetItemMaterialSlot(ItemMaterialSlots,
                                                       CraftingObject.ItemData.ReqItemIdArray,
                                                       CraftingObject.ItemData.ReqItemValueArray,
                                                       ref ItemMaterialSlotList);

                SetMaterialPosition(ItemMaterialSlots, CraftingObject.ItemData);

                IsExistMaterial = CraftingObject.ItemData.ReqItemIdArray.Length > 0;
            }
            // The current grade and deco point are filled after both the next-grade and max
            // branches. The -1 error path returns before reaching here.
            ItemGrade = CraftingObject.ItemData.Grade.ToString();
            ItemDecoPoint = CraftingObject.ItemData.DecoPoint.ToString();
        }

        /// <summary>
        /// Rebuilds the material slots for the next grade, which re-reads held counts, and
        /// re-evaluates IsPossibleUpgrade. Slot positions, price and deco point range are left as
        /// the last SetItemUpgradeUI set them.
        /// </summary>
        public void UpdateUIByItemChange(RsUIItemMaterialSlot[] ItemMaterialSlots)
        {
            if(nextItemData != null)
            {
                CDItemMaterialSlot.SetItemMaterialSlot(ItemMaterialSlots,
                                                       nextItemData.ReqItemIdArray,
                                                       nextItemData.ReqItemValueArray,
                                                       ref ItemMaterialSlotList);

                SetIsPossibleUpgrade();
            }
        }
        
        /// <summary>
        /// EnoughMaterial starts true and drops to false at the first slot marked LackMaterial, so
        /// an empty list counts as enough. For example, a range of true with slots [Enough, Lack]
        /// gives IsPossibleUpgrade false.
        /// </summary>
        public void SetIsPossibleUpgrade()
        {
            EnoughMaterial = true;
            foreach (CDItemMaterialSlot slot in ItemMaterialSlotList)
            {
                if(slot.EnoughMaterialType == Type_EnoughMaterial.LackMaterial)
                {
                    EnoughMaterial = false;
                    break;
                }
            }

            IsPossibleUpgrade = IsRangeDecoPoint && EnoughMaterial;
        }

        /// <summary>
        /// Chooses a background by material count and, where the count's parity matches, moves the
        /// first MaterialCount views onto the window's preset anchors. Counts 1 and 2 show the
        /// small background, 3 or more show the large one, and 0 shows neither. Only odd counts of
        /// 3 or more use OddPosition, and only a count of 2 uses EvenPosition. Counts such as 1 or
        /// 4 set a background but move no views, so those views keep their previous positions.
        /// </summary>
        public void SetMaterialPosition(RsUIItemMaterialSlot[] ItemMaterialSlots, GameData.DBC_ItemData dbcItemData)
        {
            int MaterialCount = dbcItemData.ReqItemIdArray.Length;
            IsShowLargeSlotBG = MaterialCount > 0 ? (MaterialCount < 3 ? false : true) : false;
            IsShowSmallSlotBG = MaterialCount > 0 ? (MaterialCount > 2 ? false : true) : false;

            // Positions are copied only when both the view array and the anchor array are at least
            // MaterialCount long; otherwise nothing moves.
            if(IsShowLargeSlotBG && ItemMaterialSlots != null && MaterialCount <= ItemMaterialSlots.Length && MaterialCount % 2 == 1)
            {
                var LargePosition = RsUIMode.WindowItemUpgrade.OddPosition;
                if(LargePosition != null && LargePosition.Length >= MaterialCount)
                {
                    for(int i = 0; i < MaterialCount; i++)
                    {
                        ItemMaterialSlots[i].transform.position = LargePosition[i].transform.position;
                    }
                }
            }
            else if(IsShowSmallSlotBG && ItemMaterialSlots != null && MaterialCount <= ItemMaterialSlots.Length && MaterialCount % 2 == 0)
            {
                var SmallPosition = RsUIMode.WindowItemUpgrade.EvenPosition;
                if (SmallPosition != null && SmallPosition.Length >= MaterialCount)
                {
                    for (int i = 0; i < MaterialCount; i++)
                    {
                        ItemMaterialSlots[i].transform.position = SmallPosition[i].transform.position;
                    }
                }
            }
        }

        /// <summary>
        /// Takes the price type as an int for the DBC_PriceType lookup. When no row matches, it
        /// logs and keeps the three previous icon names.
        /// </summary>
        public void SetBuyPriceIconName(int BuyPriceType)
        {
            var dbcPriceType = GameData.DBC_PriceType.GetData(BuyPriceType);
            if (null != dbcPriceType)
            {
                LargeIconName = dbcPriceType.LargeIcon;
                MediumIconName = dbcPriceType.MediumIcon;
                SmallIconName = dbcPriceType.SmallIcon;
            }
            else
            {
                RsDebug.LogError("CDInventoryExtend.SetBuyPriceIconName() DBC_PriceType.GetData({0}) is Null!", BuyPriceType);
            }
        }
        #endregion Function
    }
}
