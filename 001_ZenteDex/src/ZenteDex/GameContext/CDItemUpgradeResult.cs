/*
 * Fills the result screen shown after an item upgrade, through one shared instance from Get.
 * SetItemUpgradeResultUI loads the table row for the upgraded object's Item_ID, binds it to the
 * main item view and records its grade. SetOpenCraftingDataList then uses that grade to collect
 * the crafting entries of the given craft type that this grade unlocks. IsOpenCraftingByUpgrade
 * reports whether any were found.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.GameContext
{
    public class CDItemUpgradeResult : EZData.Context
    {
        #region Instance
        static CDItemUpgradeResult m_instance = null;
        public static CDItemUpgradeResult Get
        {
            get
            {
                if (null == m_instance)
                {
                    m_instance = new CDItemUpgradeResult();
                }
                return m_instance;
            }
        }
        #endregion Instance

        #region Property
        readonly PropertySafeInt _privateItemGradeProperty = new PropertySafeInt();
        public PropertySafeInt ItemGradeProperty { get { return _privateItemGradeProperty; } }
        public int ItemGrade
        {
            get { return ItemGradeProperty.GetValue(); }
            set { ItemGradeProperty.SetValue(value); }
        }

        readonly EZData.Property<bool> _privateIsOpenCraftingByUpgradeProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsOpenCraftingByUpgradeProperty { get { return _privateIsOpenCraftingByUpgradeProperty; } }
        public bool IsOpenCraftingByUpgrade
        {
            get { return IsOpenCraftingByUpgradeProperty.GetValue(); }
            set { IsOpenCraftingByUpgradeProperty.SetValue(value); }
        }

        readonly EZData.Property<bool> _privateIsBtnShareProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsBtnShareProperty { get { return _privateIsBtnShareProperty; } }
        public bool IsBtnShare
        {
            get { return IsBtnShareProperty.GetValue(); }
            set { IsBtnShareProperty.SetValue(value); }
        }
        #endregion Property

        #region MemberVariable        
        /// <summary>
        /// Created on first use and reused afterwards; it is re-filled from the item row on each
        /// call.
        /// </summary>
        public CDCommonItemInfo MainUpgradeItemSlot;
        public List<CDCraftingDetailSlot> OpenCraftingList = new List<CDCraftingDetailSlot>();
        #endregion MemberVariable

        #region Function
        public void SetItemUpgradeResultUI(CDFieldObject UpgradeObject, GameData.Ref_CraftType CraftingType, RsUICommonItemInfo mainUpgradeItemSlot)
        {
            if (null == UpgradeObject)
            {
                RsDebug.LogError("SetItemUpgradeResultUI() CDFieldObject is Null!");
                return;
            }

            GameData.DBC_ItemData dbcItemData = GameData.DBC_ItemData.GetData(UpgradeObject.Item_ID);
            if(null == dbcItemData)
            {
                RsDebug.LogError("SetItemUpgradeResultUI() dbcItemData.GetData({0} is Null!)", UpgradeObject.Item_ID);
                return;
            }
            if (MainUpgradeItemSlot == null) MainUpgradeItemSlot = new CDCommonItemInfo();
            MainUpgradeItemSlot.SetItemDataInfo(mainUpgradeItemSlot, dbcItemData);
            mainUpgradeItemSlot.SetContext(MainUpgradeItemSlot);

            // ItemGrade must be set before SetOpenCraftingDataList, which compares unlock values
            // against it.
            ItemGrade = dbcItemData.Grade;

            SetOpenCraftingDataList(CraftingType);
            IsOpenCraftingByUpgrade = OpenCraftingList.Count > 0 ? true : false;
        }

        /// <summary>
        /// A craft entry is kept when any of its open conditions is a HAVEITEMGRADE condition on
        /// the craft's own object group whose value equals ItemGrade. OpenDataIdArray and
        /// OpenValueArray are read as parallel arrays by index. For example, with ItemGrade 3, IDs
        /// [a, b] and values [1, 3], where b is HAVEITEMGRADE for the same group, the entry is
        /// added; a value of 4 would not match.
        /// </summary>
        public void SetOpenCraftingDataList(GameData.Ref_CraftType CraftingType)
        {
            OpenCraftingList.Clear();

            var CraftingList = RsNetGameData.Get.GetCraftList(CraftingType);

            foreach (KeyValuePair<int, GameData.DBC_CraftingData> Craft in CraftingList)
            {
                bool IsSameGrade = false;
                for (int j = 0; j < Craft.Value.OpenDataIdArray.Length; j++)
                {
                    var dbcOpenData = GameData.DBC_OpenData.GetData(Craft.Value.OpenDataIdArray[j]);
                    if (null == dbcOpenData)
                    {
                        // A missing open-data row ends the whole method, not just this entry, so
                        // OpenCraftingList keeps only the entries added before it.
                        return;
                    }

                    if (GameData.Ref_OpenType.HAVEITEMGRADE == dbcOpenData.OpenType &&
                        Craft.Value.CraftObjGroupId == dbcOpenData.ItemGroupId &&
                        Craft.Value.OpenValueArray[j] == ItemGrade)
                    {
                        // One match is enough, so the scan of this entry's conditions stops here.
                        IsSameGrade = true;
                        break;
                    }
                }

                if (IsSameGrade)
                {
                    OpenCraftingList.Add(new CDCraftingDetailSlot(Craft.Value));
                }
            }
        }
        #endregion Function
    }
}
