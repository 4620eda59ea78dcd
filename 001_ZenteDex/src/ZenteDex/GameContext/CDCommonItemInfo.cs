/*
 * Holds the bindable display state for one item card (icon, name, description, placement size,
 * count and colour-layer slot) and fills it from item, crafting, zone or dye records. Each public
 * Set*Info method first checks its record for null, logs and returns if it is missing, and then
 * runs the private helpers in a fixed order: SetSprite or a direct icon assignment, SetNameInfo,
 * SetSizeInfo, SetCountInfo and, for item-based records, SetColorLayerInfo. The RsUICommonItemInfo
 * view passed in gets its sprite set directly, while the EZData properties carry the same values
 * for data binding. BaseItemInfo is created lazily by SetColorLayerInfo or SetItemIcon and is
 * reused on every later call.
 */
using UnityEngine;
using EZData;
using ZenteDex;
using ZenteDex.GameData;

namespace ZenteDex
{
    namespace GameContext
    {
        public class CDCommonItemInfo : EZData.Context
        {
            /// <summary>
            /// Stays null until SetColorLayerInfo or SetItemIcon creates it; after that the same
            /// instance is reinitialised in place rather than replaced.
            /// </summary>
            public CDOutGameItemSlot BaseItemInfo = null;
            private readonly EZData.Property<bool> _privateIsShowItemIconProperty = new EZData.Property<bool>();
            private readonly EZData.Property<string> _privateItemIconNameProperty = new EZData.Property<string>();
            private readonly EZData.Property<string> _privateItemNameProperty = new EZData.Property<string>();
            private readonly EZData.Property<string> _privateItemDescProperty = new EZData.Property<string>();
            private readonly EZData.Property<bool> _privateIsShowSizeInfoProperty = new EZData.Property<bool>();
            private readonly EZData.Property<string> _privateItemSizeProperty = new EZData.Property<string>();
            /// <summary>
            /// The count uses PropertySafeInt rather than EZData.Property&lt;int&gt;, but the
            /// public ItemCount wrapper still reads and writes a plain int.
            /// </summary>
            private readonly PropertySafeInt _privateItemCountProperty = new PropertySafeInt();
            private readonly EZData.Property<bool> _privateIsShowItemCountProperty = new EZData.Property<bool>();
            private readonly EZData.Property<Type_AtlasType> _privateIconAtlasTypeProperty = new EZData.Property<Type_AtlasType>();

            public CDCommonItemInfo()
            {
            }

            public EZData.Property<bool> IsShowItemIconProperty
            {
                get { return _privateIsShowItemIconProperty; }
            }

            public bool IsShowItemIcon
            {
                get { return IsShowItemIconProperty.GetValue(); }
                set { IsShowItemIconProperty.SetValue(value); }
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

            public EZData.Property<string> ItemDescProperty
            {
                get { return _privateItemDescProperty; }
            }

            public string ItemDesc
            {
                get { return ItemDescProperty.GetValue(); }
                set { ItemDescProperty.SetValue(value); }
            }

            public EZData.Property<bool> IsShowSizeInfoProperty
            {
                get { return _privateIsShowSizeInfoProperty; }
            }

            public bool IsShowSizeInfo
            {
                get { return IsShowSizeInfoProperty.GetValue(); }
                set { IsShowSizeInfoProperty.SetValue(value); }
            }

            public EZData.Property<string> ItemSizeProperty
            {
                get { return _privateItemSizeProperty; }
            }

            public string ItemSize
            {
                get { return ItemSizeProperty.GetValue(); }
                set { ItemSizeProperty.SetValue(value); }
            }

            public PropertySafeInt ItemCountProperty
            {
                get { return _privateItemCountProperty; }
            }

            public int ItemCount
            {
                get { return ItemCountProperty.GetValue(); }
                set { ItemCountProperty.SetValue(value); }
            }

            public EZData.Property<bool> IsShowItemCountProperty
            {
                get { return _privateIsShowItemCountProperty; }
            }

            public bool IsShowItemCount
            {
                get { return IsShowItemCountProperty.GetValue(); }
                set { IsShowItemCountProperty.SetValue(value); }
            }

            public EZData.Property<Type_AtlasType> IconAtlasTypeProperty
            {
                get { return _privateIconAtlasTypeProperty; }
            }

            public Type_AtlasType IconAtlasType
            {
                get { return IconAtlasTypeProperty.GetValue(); }
                set { IconAtlasTypeProperty.SetValue(value); }
            }
            /// <summary>
            /// Plain field that is not bound to the view. The item and crafting setters store the
            /// resolved item's id here, and the zone and dye setters reset it to 0.
            /// </summary>
            public int ItemId = 0;


            /// <summary>
            /// On a null record it logs and returns without touching any property, so the previous
            /// card's values stay on screen. The description passes through RsString.GetWithFormat
            /// before display. Count defaults to 1, which keeps the count label hidden unless the
            /// caller passes 2 or more.
            /// </summary>
            public void SetItemDataInfo(RsUICommonItemInfo ItemInfo, DBC_ItemData dbcItemData, int Count = 1)
            {
                if (dbcItemData == null)
                {
                    RsDebug.LogError("CDCommonItemInfo.SetItemDataInfo() DBC_ItemData is Null!");
                    return;
                }
                ItemId = dbcItemData.ItemId;

                SetSprite(ItemInfo, dbcItemData);

                SetNameInfo(dbcItemData.Name, RsString.GetWithFormat(dbcItemData.Desc));

                SetSizeInfo(dbcItemData.PlaceWidth, dbcItemData.PlaceHeight);

                SetCountInfo(Count);

                SetColorLayerInfo(ItemInfo, dbcItemData);
            }

            /// <summary>
            /// Icon, size and colour layer come from the item the recipe produces, as resolved by
            /// RsUtil.GetCraftingGetItemData. Name and description come from the recipe record
            /// itself, and here the description is not passed through RsString.GetWithFormat.
            /// </summary>
            public void SetCraftingDataInfo(RsUICommonItemInfo ItemInfo, DBC_CraftingData dbcCraftingData, int Count = 1)
            {
                if (dbcCraftingData == null)
                {
                    RsDebug.LogError("CDCommonItemInfo.SetCraftingInfo() DBC_CraftingData is Null!");
                    return;
                }

                DBC_ItemData GetItemData = RsUtil.GetCraftingGetItemData(dbcCraftingData);
                // When the recipe resolves to no produced item, this returns without logging and
                // leaves every earlier value in place, including ItemId.
                if (GetItemData == null) return;
                ItemId = GetItemData.ItemId;

                SetSprite(ItemInfo, GetItemData);

                SetNameInfo(dbcCraftingData.Name, dbcCraftingData.Desc);

                SetSizeInfo(GetItemData.PlaceWidth, GetItemData.PlaceHeight);
                
                SetCountInfo(Count);

                SetColorLayerInfo(ItemInfo, GetItemData);
            }

            /// <summary>
            /// Zones have no item record, so the icon is set straight from the zone's IconId and
            /// AtlasType instead of through SetSprite. The size is forced to 1X1, which is shown
            /// because both sides are positive. A count of 0 hides the count label. ItemInfo must
            /// be non-null because its fields are read directly.
            /// </summary>
            public void SetZoneListInfo(RsUICommonItemInfo ItemInfo, DBC_ZoneList dbcZoneList)
            {
                if (dbcZoneList == null)
                {
                    RsDebug.LogError("CDCommonItemInfo.SetZoneListInfo() DBC_ZoneList is Null!");
                    return;
                }
                ItemId = 0;

                ItemIconName = dbcZoneList.IconId;
                IconAtlasType = dbcZoneList.AtlasType;
                // The sprite is pushed to the view only when the view has an icon sprite; the
                // bound icon name and atlas are set either way.
                if (ItemInfo.m_ItemIconSprite != null)
                {
                    RsUIAtlasManager.Get.SetSpriteInfo(ItemInfo.m_ItemIconSprite, dbcZoneList.AtlasType, dbcZoneList.IconId);
                }

                SetNameInfo(dbcZoneList.Name, dbcZoneList.Desc);

                SetSizeInfo(1, 1);

                SetCountInfo(0);

                RsUtil.SetActive(ItemInfo.m_ItemIconSprite, true);
                // The icon is marked visible unconditionally here, whereas SetSprite makes
                // visibility depend on whether an asset was actually set.
                IsShowItemIcon = true;
            }

            /// <summary>
            /// The icon name, atlas and view sprite are set first, and then SetSprite runs with the
            /// same record and overwrites ItemIconName, IconAtlasType and IsShowItemIcon.
            /// IsShowItemIcon therefore ends as whatever SetSprite reports. Size is fixed at 1X1
            /// and count at 1 (hidden), whatever the record holds, and ItemId is reset to 0 even
            /// though an item record is supplied.
            /// </summary>
            public void SetDyeItemInfo(RsUICommonItemInfo ItemInfo, DBC_ItemData dbcItemData)
            {
                if (dbcItemData == null)
                {
                    RsDebug.LogError("CDCommonItemInfo.SetDyeItemInfo() dbcItemData is Null!");
                    return;
                }
             
                ItemId = 0;
                // The sprite name is resolved for the record's atlas and icon id, with
                // "dummy_item_icon" passed as the default name.
                ItemIconName = RsUIAtlasManager.Get.GetSpriteName(dbcItemData.AtlasType, dbcItemData.IconId.ToString(), "dummy_item_icon");
                IconAtlasType = dbcItemData.AtlasType;
                if (ItemInfo != null)
                {
                    RsUtil.SetSpriteName(ItemInfo.m_ItemIconSprite, ItemIconName, false);
                }
                IsShowItemIcon = true;
                 
                SetSprite(ItemInfo, dbcItemData);
                SetNameInfo(dbcItemData.Name, RsString.GetWithFormat(dbcItemData.Desc));
                SetSizeInfo(1, 1);
                SetCountInfo(1);
                SetColorLayerInfo(ItemInfo, dbcItemData);
            }

            /// <summary>
            /// Changes only the icon-related state; name, description, size and count keep their
            /// previous values. It does nothing when ItemInfo is null. Whatever the view's object
            /// handler holds is despawned before the card switches to an atlas sprite, and both
            /// skin layers on BaseItemInfo are then hidden.
            /// </summary>
            public void SetItemIcon(RsUICommonItemInfo ItemInfo, string ItemIconName, Type_AtlasType AtlasType)
            {
                //Check Component
                if(null == ItemInfo)
                {
                    return;
                }

                if(ItemInfo.m_ObjectHandler != null)
                {
                    ItemInfo.m_ObjectHandler.DespawnObject(false);
                }

                // The this. qualifier is needed because the ItemIconName parameter shadows the
                // property of the same name.
                this.ItemIconName = RsUIAtlasManager.Get.GetSpriteName(AtlasType, ItemIconName, "dummy_item_icon");
                this.IconAtlasType = AtlasType;

                IsShowItemIcon = true;

                if (BaseItemInfo == null)
                {
                    BaseItemInfo = new CDOutGameItemSlot();
                }

                BaseItemInfo.ItemSkinA_IsShow = false;
                BaseItemInfo.ItemSkinB_IsShow = false;
            }
            
            /// <summary>
            /// RsUtil.SetTk2dSprite reports through IsSetAsset whether it set an asset, and that
            /// flag alone decides IsShowItemIcon. The null check guards only the name and atlas
            /// update; every caller shown has already rejected a null record.
            /// </summary>
            private void SetSprite(RsUICommonItemInfo ItemInfo, DBC_ItemData dbcItemData)
            {
                bool IsSetAsset = false;
                RsUtil.SetTk2dSprite(ItemInfo.m_ObjectHandler, dbcItemData, ItemInfo.m_ItemIconSprite, out IsSetAsset);

                if(dbcItemData != null)
                {
                    ItemIconName = RsUIAtlasManager.Get.GetSpriteName(dbcItemData.AtlasType, dbcItemData.IconId.ToString(), "dummy_item_icon");
                    IconAtlasType = dbcItemData.AtlasType;
                }
                IsShowItemIcon = IsSetAsset;
            }

            /// <summary>
            /// The parameters shadow the properties, so the assignments need this.
            /// </summary>
            private void SetNameInfo(string ItemName, string ItemDesc)
            {
                this.ItemName = ItemName;
                this.ItemDesc = ItemDesc;
            }

            /// <summary>
            /// The size text is always formatted but shown only when both sides are positive. For
            /// example, 2 and 3 give "2X3", which is visible, while 0 and 3 give "0X3", which is
            /// hidden.
            /// </summary>
            private void SetSizeInfo(int PlaceWidth, int PlaceHeight)
            {
                IsShowSizeInfo = PlaceWidth > 0 && PlaceHeight > 0 ? true : false;
                ItemSize = string.Format("{0}X{1}", PlaceWidth, PlaceHeight);
            }

            /// <summary>
            /// The count label appears only for counts above one: 5 is shown, while 1, 0 or a
            /// negative value is hidden even though ItemCount still holds it.
            /// </summary>
            private void SetCountInfo(int Count)
            {
                ItemCount = Count;
                IsShowItemCount = Count > 1 ? true : false;
            }

            /// <summary>
            /// Creates the slot on first use and then reinitialises it from the record on every
            /// call, passing the fixed arguments 1, 0, 0 as written.
            /// </summary>
            private void SetColorLayerInfo(RsUICommonItemInfo ItemInfo, DBC_ItemData dbcItemData)
            {
                if (BaseItemInfo == null)
                {
                    BaseItemInfo = new CDOutGameItemSlot();
                }
                BaseItemInfo.InitItemSlot(dbcItemData, 1, 0, 0);
            }
        }
    }
}
