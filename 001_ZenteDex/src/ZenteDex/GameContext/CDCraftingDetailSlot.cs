/*
 * One bindable row in the crafting-detail list for a single recipe, holding the recipe record and
 * flags derived from the player's data. The constructor passes the record to
 * SetCraftingDetailSlot, which stores it, hides the row when it is null, and otherwise sets the
 * icon, computes the open and makeable state through UpdateCraftingDetailSlotInfo and clears the
 * toggle. UpdateCraftingDetailSlotInfo reads RsGlobalUserMgr.Get.MyData, so its results reflect
 * the player's state at the moment it is called.
 */
using UnityEngine;
using EZData;
using ZenteDex;
using ZenteDex.GameData;

namespace ZenteDex
{
    namespace GameContext
    {
        public class CDCraftingDetailSlot : EZData.Context
        {
            /// <summary>
            /// Public and possibly null; CDCraftingDetail reads its SortIndex, CraftId and
            /// requirement arrays directly for sorting and refreshing.
            /// </summary>
            public DBC_CraftingData dbcCraftingData;
            private readonly EZData.Property<bool> _privateIsShowCraftingSlotProperty = new EZData.Property<bool>();
            private readonly EZData.Property<bool> _privateIsOpenCraftingProperty = new EZData.Property<bool>();
            private readonly EZData.Property<int> _privateCraftingMakePossibleCountProperty = new EZData.Property<int>();
            private readonly EZData.Property<bool> _privateIsCraftingMakePossibleProperty = new EZData.Property<bool>();
            private readonly EZData.Property<bool> _privateIsShowCountProperty = new EZData.Property<bool>();
            private readonly EZData.Property<string> _privateCraftingIconNameProperty = new EZData.Property<string>();
            private readonly EZData.Property<bool> _privateIsToggleProperty = new EZData.Property<bool>();

            public CDCraftingDetailSlot(DBC_CraftingData dbcCraftingData)
            {
                SetCraftingDetailSlot(dbcCraftingData);
            }

            public EZData.Property<bool> IsShowCraftingSlotProperty
            {
                get { return _privateIsShowCraftingSlotProperty; }
            }

            public bool IsShowCraftingSlot
            {
                get { return IsShowCraftingSlotProperty.GetValue(); }
                set { IsShowCraftingSlotProperty.SetValue(value); }
            }

            public EZData.Property<bool> IsOpenCraftingProperty
            {
                get { return _privateIsOpenCraftingProperty; }
            }

            public bool IsOpenCrafting
            {
                get { return IsOpenCraftingProperty.GetValue(); }
                set { IsOpenCraftingProperty.SetValue(value); }
            }

            public EZData.Property<int> CraftingMakePossibleCountProperty
            {
                get { return _privateCraftingMakePossibleCountProperty; }
            }

            public int CraftingMakePossibleCount
            {
                get { return CraftingMakePossibleCountProperty.GetValue(); }
                set { CraftingMakePossibleCountProperty.SetValue(value); }
            }

            public EZData.Property<bool> IsCraftingMakePossibleProperty
            {
                get { return _privateIsCraftingMakePossibleProperty; }
            }

            public bool IsCraftingMakePossible
            {
                get { return IsCraftingMakePossibleProperty.GetValue(); }
                set { IsCraftingMakePossibleProperty.SetValue(value); }
            }

            public EZData.Property<bool> IsShowCountProperty
            {
                get { return _privateIsShowCountProperty; }
            }

            public bool IsShowCount
            {
                get { return IsShowCountProperty.GetValue(); }
                set { IsShowCountProperty.SetValue(value); }
            }

            public EZData.Property<string> CraftingIconNameProperty
            {
                get { return _privateCraftingIconNameProperty; }
            }

            public string CraftingIconName
            {
                get { return CraftingIconNameProperty.GetValue(); }
                set { CraftingIconNameProperty.SetValue(value); }
            }

            public EZData.Property<bool> IsToggleProperty
            {
                get { return _privateIsToggleProperty; }
            }

            public bool IsToggle
            {
                get { return IsToggleProperty.GetValue(); }
                set { IsToggleProperty.SetValue(value); }
            }

            /// <summary>
            /// With a null record, only IsShowCraftingSlot changes (to false) before the method
            /// returns; the icon, state flags and IsToggle keep their earlier values. With a
            /// record, IsToggle is reset after the state is computed, so setting a slot again
            /// deselects it.
            /// </summary>
            public void SetCraftingDetailSlot(DBC_CraftingData dbcCraftingData)
            {
                this.dbcCraftingData = dbcCraftingData;
                IsShowCraftingSlot = this.dbcCraftingData != null ? true : false;
                if (this.dbcCraftingData == null)
                {
                    return;
                }

                CraftingIconName = dbcCraftingData.IconId;

                UpdateCraftingDetailSlotInfo();
                IsToggle = false;
            }

            public void UpdateCraftingDetailSlotInfo()
            {
                // Starts as true, so a recipe with no open conditions counts as open; because this
                // runs before the null check, the flag is also true for a null record.
                IsOpenCrafting = true;

                if (dbcCraftingData == null)
                {
                    RsDebug.LogError("CDCraftingDetailSlot.UpdateCraftingDetailSlotInfo() DBC_CraftingData is Null!");
                    return;
                }

                // OpenValueArray is indexed in parallel with OpenDataIdArray and needs at least as
                // many entries. The loop stops at the first condition that fails, leaving the flag
                // false; if every condition passes, it stays true.
                for (int OpenIndex = 0; OpenIndex < dbcCraftingData.OpenDataIdArray.Length; ++OpenIndex)
                {
                    IsOpenCrafting = RsGlobalUserMgr.Get.MyData.IsOpenCondition(dbcCraftingData.OpenDataIdArray[OpenIndex], dbcCraftingData.OpenValueArray[OpenIndex]);
                    if(!IsOpenCrafting)
                    {
                        break;
                    }
                }

                // The make-possible count comes from the player's holdings against the recipe's
                // required ids and amounts. The count is shown only when it is above 0, and
                // makeability is computed regardless of IsOpenCrafting.
                CraftingMakePossibleCount = RsGlobalUserMgr.Get.MyData.GetMakePossibleCount(dbcCraftingData.ReqItemIdArray, dbcCraftingData.ReqItemValueArray);
                IsCraftingMakePossible = CraftingMakePossibleCount > 0 ? true : false;
                IsShowCount = IsCraftingMakePossible;
            }
        }
    }
}
