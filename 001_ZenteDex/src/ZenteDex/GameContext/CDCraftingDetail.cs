/*
 * Backs the crafting-detail window as a lazily created shared instance that shows the selected
 * item's name and upgrade state and keeps the recipe list for one craft type.
 * UpdateCraftingDetailList(type, id) stores the type and item id, fills the name, chooses the
 * upgrade button through SetUpgradeInfo and then rebuilds the recipe list. The full sorted list is
 * kept in m_OrignCraftList, and CraftingDetailSlotList is the visible list, which
 * UpdateCraftingDetailCollection refilters and UpdateSlotAfterCrafting refreshes after a craft.
 * The parameterless rebuild needs craftingType to be set first, because Max marks it as unset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EZData;
using ZenteDex;
using ZenteDex.GameData;

namespace ZenteDex
{
    namespace GameContext
    {
        public class CDCraftingDetail : EZData.Context
        {
            public CDCraftingDetail()
            {
            }

            static CDCraftingDetail m_instance = null;
            /// <summary>
            /// Created on first read; the same instance is returned afterwards.
            /// </summary>
            public static CDCraftingDetail Get
            {
                get
                {
                    if (m_instance == null)
                    {
                        m_instance = new CDCraftingDetail();
                    }
                    return m_instance;
                }
            }

            private readonly EZData.Property<string> _privateItemNameProperty = new EZData.Property<string>();
            private readonly PropertySafeInt _privateObjectUpgradeLevelProperty = new PropertySafeInt();
            private readonly EZData.Property<bool> _privateIsShowMaxButtonProperty = new EZData.Property<bool>();
            private readonly EZData.Property<bool> _privateIsShowUpgradeButtonProperty = new EZData.Property<bool>();
            private readonly EZData.Property<bool> _privateIsShowUpgradeConditionButtonProperty = new EZData.Property<bool>();

            public EZData.Property<string> ItemNameProperty
            {
                get { return _privateItemNameProperty; }
            }

            public string ItemName
            {
                get { return ItemNameProperty.GetValue(); }
                set { ItemNameProperty.SetValue(value); }
            }

            public PropertySafeInt ObjectUpgradeLevelProperty
            {
                get { return _privateObjectUpgradeLevelProperty; }
            }

            public int ObjectUpgradeLevel
            {
                get { return ObjectUpgradeLevelProperty.GetValue(); }
                set { ObjectUpgradeLevelProperty.SetValue(value); }
            }

            public EZData.Property<bool> IsShowMaxButtonProperty
            {
                get { return _privateIsShowMaxButtonProperty; }
            }

            public bool IsShowMaxButton
            {
                get { return IsShowMaxButtonProperty.GetValue(); }
                set { IsShowMaxButtonProperty.SetValue(value); }
            }

            public EZData.Property<bool> IsShowUpgradeButtonProperty
            {
                get { return _privateIsShowUpgradeButtonProperty; }
            }

            public bool IsShowUpgradeButton
            {
                get { return IsShowUpgradeButtonProperty.GetValue(); }
                set { IsShowUpgradeButtonProperty.SetValue(value); }
            }

            public EZData.Property<bool> IsShowUpgradeConditionButtonProperty
            {
                get { return _privateIsShowUpgradeConditionButtonProperty; }
            }

            public bool IsShowUpgradeConditionButton
            {
                get { return IsShowUpgradeConditionButtonProperty.GetValue(); }
                set { IsShowUpgradeConditionButtonProperty.SetValue(value); }
            }

            /// <summary>
            /// Holds the same slot objects as m_OrignCraftList, so a change made to a slot through
            /// either list is seen in both.
            /// </summary>
            public List<CDCraftingDetailSlot> CraftingDetailSlotList = new List<CDCraftingDetailSlot>();
            public int CraftingItemId = 0;
            /// <summary>
            /// The full list for the current craft type, sorted; only the parameterless
            /// UpdateCraftingDetailList rewrites it.
            /// </summary>
            private List<CDCraftingDetailSlot> m_OrignCraftList = new List<CDCraftingDetailSlot>();
            /// <summary>
            /// Max is the marker for "no craft type chosen yet", and the parameterless rebuild
            /// refuses to run while it holds.
            /// </summary>
            public Ref_CraftType craftingType = Ref_CraftType.Max;


            /// <summary>
            /// The type and id are stored before the item lookup, so even when the lookup fails and
            /// returns early, a later parameterless rebuild uses the new type.
            /// </summary>
            public void UpdateCraftingDetailList(Ref_CraftType CraftType, int ItemId)
            {
                craftingType = CraftType;
                CraftingItemId = ItemId;

                DBC_ItemData dbcItemData = DBC_ItemData.GetData(ItemId, true);
                if (dbcItemData == null)
                {
                    RsDebug.LogError(eRsDebug.UI, "CDCraftingDetail.UpdateCraftingDetailList() DBC_ItemData Is Null! ID:{0}", ItemId);
                    return;
                }

                ItemName = dbcItemData.Name;
                SetUpgradeInfo(ItemId);
                UpdateCraftingDetailList();
            }


            /// <summary>
            /// Asks RsNetGameData for the item one grade up in the same item group. A result of -1
            /// means the group is unknown: it logs and returns with ObjectUpgradeLevel already
            /// updated but the three button flags left at their old values. If the item id itself
            /// is not found, nothing changes at all. For example, a grade-2 item whose grade-3 id
            /// is found but whose open conditions fail ends with only IsShowUpgradeConditionButton
            /// true.
            /// </summary>
            public void SetUpgradeInfo(int ItemID)
            {
                DBC_ItemData dbcGradeItemData = DBC_ItemData.GetData(ItemID, true);
                if (dbcGradeItemData != null)
                {
                    ObjectUpgradeLevel = dbcGradeItemData.Grade;

                    int NextGradeItemID = RsNetGameData.Get.GetNextGradeItemID(dbcGradeItemData.ItemGroupId, dbcGradeItemData.Grade + 1);
                    if (NextGradeItemID == -1)
                    {
                        RsDebug.LogError(eRsDebug.UI, "RsUIWindowCraftingDetail.SetCraftingDetail() ItemGroupID:{0} Is not Contain.", dbcGradeItemData.ItemGroupId);
                        return;
                    }

                    // A next-grade id of 0 is treated as meaning the item is already at the top
                    // grade.
                    bool IsShowUp = NextGradeItemID == 0 ? true : false;
                    bool IsCondition = false;
                    if (IsShowUp == false)
                    {
                        // GetData may return null here; the conditions then count as not met.
                        DBC_ItemData dbcNextGradeItemData = DBC_ItemData.GetData(NextGradeItemID, true);
                        if (dbcNextGradeItemData == null)
                        {
                            RsDebug.LogError(eRsDebug.UI, "CDCraftingDetail.SetUpgradeInfo() DBC_ItemData Is Null! ID:{0}", NextGradeItemID);
                        }
                        else
                        {
                            // A fresh condition context is built for each check and is not kept.
                            CDUIOpenConditionRoot context = new CDUIOpenConditionRoot();
                            IsCondition = ContextUtills.IsCheckOpenCondition(dbcNextGradeItemData.OpenDataIdArray, dbcNextGradeItemData.OpenValueArray, context);
                        }
                    }

                    // Once this point is reached, exactly one of the three flags is true.
                    IsShowMaxButton = IsShowUp;
                    IsShowUpgradeButton = (IsShowUp == false && IsCondition == true) ? true : false;
                    IsShowUpgradeConditionButton = (IsShowUp == false && IsCondition == false) ? true : false;
                }
            }

            /// <summary>
            /// Both lists are cleared before the fetch, so if GetCraftList returns null the window
            /// is left with empty lists. Slots are sorted by SortIndex ascending, and CraftId
            /// breaks ties so the order does not depend on dictionary enumeration. For example, two
            /// recipes with SortIndex 5 and ids 12 and 7 come out as 7 then 12. The visible list
            /// then receives every slot, unfiltered.
            /// </summary>
            public void UpdateCraftingDetailList()
            {
                if (craftingType == Ref_CraftType.Max)
                {
                    RsDebug.LogError("CDCraftingDetail.UpdateCraftingDetailList() Ref_CraftType Not Setting!");
                    return;
                }

                m_OrignCraftList.Clear();
                CraftingDetailSlotList.Clear();
                Dictionary<int, DBC_CraftingData> CraftList = RsNetGameData.Get.GetCraftList(craftingType);
                if (CraftList == null)
                {
                    RsDebug.LogError("RsUIWindowCraftingDetail.SetCraftingDetail() RsNetGameData.Get.GetCraftList({0}) is Null!", (int)craftingType);
                    return;
                }

                foreach (KeyValuePair<int, DBC_CraftingData> OneData in CraftList)
                {
                    m_OrignCraftList.Add(new CDCraftingDetailSlot(OneData.Value));
                }

                m_OrignCraftList.Sort((left, right) =>
                {
                    int Result = left.dbcCraftingData.SortIndex.CompareTo(right.dbcCraftingData.SortIndex);
                    if (Result == 0)
                    {
                        Result = left.dbcCraftingData.CraftId.CompareTo(right.dbcCraftingData.CraftId);
                    }
                    return Result;
                });

                foreach (CDCraftingDetailSlot OneCraftData in m_OrignCraftList)
                {
                    CraftingDetailSlotList.Add(OneCraftData);
                }
            }


            /// <summary>
            /// Finds the slot with the same CraftId, recomputes only its make-possible count and
            /// flag from the player's current holdings, and stops at the first match. Other flags
            /// such as IsShowCount and IsOpenCrafting keep their values, and the visible list is
            /// not refiltered until UpdateCraftingDetailCollection runs.
            /// </summary>
            public void UpdateSlotAfterCrafting(CDCraftingDetailSlot currCraftingDetailSlot)
            {
                if (currCraftingDetailSlot != null)
                {
                    foreach (CDCraftingDetailSlot OneCraftData in CraftingDetailSlotList)
                    {
                        if (OneCraftData.dbcCraftingData.CraftId == currCraftingDetailSlot.dbcCraftingData.CraftId)
                        {
                            OneCraftData.CraftingMakePossibleCount = RsGlobalUserMgr.Get.MyData.GetMakePossibleCount(OneCraftData.dbcCraftingData.ReqItemIdArray, OneCraftData.dbcCraftingData.ReqItemValueArray);
                            OneCraftData.IsCraftingMakePossible = OneCraftData.CraftingMakePossibleCount > 0 ? true : false;
                            break;
                        }
                    }
                }   
            }

            /// <summary>
            /// Rebuilds the visible list from the full list in sorted order. When OpenCraftingOnly
            /// is true it keeps only slots that are both open and currently makeable (count above
            /// 0); otherwise it keeps all slots. It uses the flags as last computed and does not
            /// recompute them.
            /// </summary>
            public void UpdateCraftingDetailCollection(bool OpenCraftingOnly)
            {
                CraftingDetailSlotList.Clear();
                foreach (CDCraftingDetailSlot OneCraftData in m_OrignCraftList)
                {
                    if (OpenCraftingOnly)
                    {
                        if (OneCraftData.IsOpenCrafting && OneCraftData.IsCraftingMakePossible)
                        {
                            CraftingDetailSlotList.Add(OneCraftData);
                        }
                    }
                    else
                    {
                        CraftingDetailSlotList.Add(OneCraftData);
                    }
                }
            }

            
        }
    }
}
