/*
 * Drives the crafting loading window as a lazily created shared instance, showing a title icon, a
 * name, a percentage value and a progress-bar value. Each Set*LoadingWindow call fills the
 * reusable MainGetItemInfo card from a crafting, zone or dye record, binds it to the view passed
 * in, and then sets the title and resets progress to a bar of 1 and a value of 0. SetPercentValue
 * then moves the progress, with the bar counting down as the percentage rises.
 */
using UnityEngine;
using EZData;
using ZenteDex;
using ZenteDex.GameData;

namespace ZenteDex
{
    namespace GameContext
    {
        public class CDCraftingLoading : EZData.Context
        {
            private readonly EZData.Property<string> _privateItemIconNameProperty = new EZData.Property<string>();
            private readonly EZData.Property<string> _privateItemNameProperty = new EZData.Property<string>();
            private readonly EZData.Property<int> _privateItemProcessValueProperty = new EZData.Property<int>();
            private readonly EZData.Property<float> _privateItemProgressBarValueProperty = new EZData.Property<float>();

            public CDCraftingLoading()
            {
            }

            static CDCraftingLoading m_instance = null;
            public static CDCraftingLoading Get
            {
                get
                {
                    if (m_instance == null)
                    {
                        m_instance = new CDCraftingLoading();
                    }
                    return m_instance;
                }
            }

            public EZData.Property<string> ItemIconNameProperty
            {
                get { return _privateItemIconNameProperty; }
            }

            public string ItemIconName
            {
                get { return ItemIconNameProperty.GetValue(); }
                set { ItemIconNameProperty.SetValue(value); }
            }

            public EZData.Property<string> ItemNameProperty
            {
                get { return _privateItemNameProperty; }
            }

            public string ItemName
            {
                get { return ItemNameProperty.GetValue(); }
                set { ItemNameProperty.SetValue(value); }
            }

            public EZData.Property<int> ItemProcessValueProperty
            {
                get { return _privateItemProcessValueProperty; }
            }

            public int ItemProcessValue
            {
                get { return ItemProcessValueProperty.GetValue(); }
                set { ItemProcessValueProperty.SetValue(value); }
            }

            public EZData.Property<float> ItemProgressBarValueProperty
            {
                get { return _privateItemProgressBarValueProperty; }
            }

            public float ItemProgressBarValue
            {
                get { return ItemProgressBarValueProperty.GetValue(); }
                set { ItemProgressBarValueProperty.SetValue(value); }
            }

            /// <summary>
            /// Created on first use by any of the setters and reused afterwards, so each window
            /// setup overwrites the previous card's values.
            /// </summary>
            public CDCommonItemInfo MainGetItemInfo;

            /// <summary>
            /// Acts only when the recipe yields at least one normal or rare item; otherwise nothing
            /// changes, including progress. The record must be non-null because its arrays are read
            /// first. The card shows the produced item, while the title uses the recipe's own icon
            /// and name.
            /// </summary>
            public void SetCraftingLoadingWindow(DBC_CraftingData dbcCraftingData, RsUICommonItemInfo mainGetItemInfo)
            {
                if (dbcCraftingData.GetItemIdArray.Length > 0 || dbcCraftingData.RareItemIdArray.Length > 0)
                {
                    if (MainGetItemInfo == null)
                    {
                        MainGetItemInfo = new CDCommonItemInfo();
                    }
                    MainGetItemInfo.SetCraftingDataInfo(mainGetItemInfo, dbcCraftingData, 1);
                    // The view is bound to the card only after the card has been filled.
                    mainGetItemInfo.SetContext(MainGetItemInfo);

                    // The recipe's IconId is used as the icon name directly, whereas the dye
                    // setter resolves its name through GetSpriteName.
                    ItemIconName = dbcCraftingData.IconId;
                    ItemName = dbcCraftingData.Name;
                    ItemProgressBarValue = 1f;
                    ItemProcessValue = 0;
                }
            }

            /// <summary>
            /// Has no yield check. The zone record must be non-null, because its fields are read
            /// here after SetZoneListInfo, which only logs and returns on null.
            /// </summary>
            public void SetZoneOpenLoadingWindow(DBC_ZoneList dbcZoneList, RsUICommonItemInfo mainGetItemInfo)
            {
                if (MainGetItemInfo == null)
                {
                    MainGetItemInfo = new CDCommonItemInfo();
                }
                MainGetItemInfo.SetZoneListInfo(mainGetItemInfo, dbcZoneList);
                mainGetItemInfo.SetContext(MainGetItemInfo);

                ItemIconName = dbcZoneList.IconId;
                ItemName = dbcZoneList.Name;
                ItemProgressBarValue = 1f;
                ItemProcessValue = 0;
            }

            /// <summary>
            /// The item record must be non-null because its fields are read after SetDyeItemInfo.
            /// </summary>
            public void SetDyeItemLoadingWindow(DBC_ItemData dbcItemData, RsUICommonItemInfo mainGetItemInfo)
            {
                if(MainGetItemInfo == null)
                {
                    MainGetItemInfo = new CDCommonItemInfo();
                }
                MainGetItemInfo.SetDyeItemInfo(mainGetItemInfo, dbcItemData);
                mainGetItemInfo.SetContext(MainGetItemInfo);

                // Resolves the title icon name the same way the card does, with "dummy_item_icon"
                // passed as the default.
                ItemIconName = RsUIAtlasManager.Get.GetSpriteName(dbcItemData.AtlasType, dbcItemData.IconId.ToString(), "dummy_item_icon");
                ItemName = dbcItemData.Name;
                ItemProgressBarValue = 1f;
                ItemProcessValue = 0;
            }

            /// <summary>
            /// Takes a percentage on a 0 to 100 scale: the bar becomes 1 minus p/100 and the value
            /// becomes p truncated to an int. For example, 37.8 gives a bar of about 0.622 and a
            /// value of 37, and 100 gives a bar of 0. Values outside 0 to 100 are not clamped.
            /// </summary>
            public void SetPercentValue(float PercentValue)
            {
                ItemProgressBarValue = 1.0f - (PercentValue * 0.01f);
                ItemProcessValue = (int)PercentValue;
            }
        }
    }
}
