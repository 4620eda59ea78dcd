/*
 * Builds the display state of one out-of-game item slot from an item table row: icon sprite and
 * atlas, stack count, name, description, placement size and up to two tinted skin layers. Every
 * value lives in a Property<T> wrapper with a plain get/set accessor beside it, so the slot
 * exposes both the property object and its current value. Three of the constructors resolve a
 * DBC_ItemData (from an inventory stack, an item ID or a row in hand) and hand it to InitItemSlot,
 * which does all the filling. An item ID of 0 instead marks the slot empty, and
 * UpdateItemSlotCount later changes only the count fields.
 */
using UnityEngine;
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    public class CDOutGameItemSlot : Context
    {
        /// <summary>
        /// Table row the slot was last filled from; only InitItemSlot assigns it, and the
        /// constructors' locals and parameter of the same name shadow it rather than set it.
        /// </summary>
        public DBC_ItemData dbcItemData;

        #region Item slot Properties

        // Sprite name of item icon
        private readonly Property<string> _privateItemIconNameProperty = new Property<string>();
        /// <summary>
        /// Each value here follows one pattern: a readonly Property&lt;T&gt; field, an accessor
        /// returning that Property object itself, and a plain property that reads and writes
        /// through GetValue and SetValue. A new value needs all three members.
        /// </summary>
        public Property<string> ItemIconNameProperty
        {
            get { return _privateItemIconNameProperty; }
        }
        public string ItemIconName
        {
            get { return ItemIconNameProperty.GetValue(); }
            set { ItemIconNameProperty.SetValue(value); }
        }

        // AtlasType of item icon
        private readonly Property<Type_AtlasType> _privateItemIconAtlasProperty = new Property<Type_AtlasType>();
        public Property<Type_AtlasType> ItemIconAtlasProperty
        {
            get { return _privateItemIconAtlasProperty; }
        }
        public Type_AtlasType ItemIconAtlas
        {
            get { return ItemIconAtlasProperty.GetValue(); }
            set { ItemIconAtlasProperty.SetValue(value); }
        }

        // Item Count
        private readonly Property<int> _privateItemCountProperty = new Property<int>();
        public Property<int> ItemCountProperty
        {
            get { return _privateItemCountProperty; }
        }
        public int ItemCount
        {
            get { return ItemCountProperty.GetValue(); }
            set { ItemCountProperty.SetValue(value); }
        }

        // Sprite name of item grade
        private readonly Property<string> _privateItemGradeProperty = new Property<string>();
        public Property<string> ItemGradeProperty
        {
            get { return _privateItemGradeProperty; }
        }
        public string ItemGrade
        {
            get { return ItemGradeProperty.GetValue(); }
            set { ItemGradeProperty.SetValue(value); }
        }

        /// <summary>
        /// Set by InitItemSlot and UpdateItemSlotCount to true only when the count is above 1, so a
        /// single item shows no number.
        /// </summary>
        private readonly Property<bool> _privateIsShowCountProperty = new Property<bool>();
        public Property<bool> IsShowCountProperty
        {
            get { return _privateIsShowCountProperty; }
        }
        public bool IsShowCount
        {
            get { return IsShowCountProperty.GetValue(); }
            set { IsShowCountProperty.SetValue(value); }
        }

        private readonly Property<bool> _privateIsShowGradeProperty = new Property<bool>();
        public Property<bool> IsShowGradeProperty
        {
            get { return _privateIsShowGradeProperty; }
        }
        public bool IsShowGrade
        {
            get { return IsShowGradeProperty.GetValue(); }
            set { IsShowGradeProperty.SetValue(value); }
        }

        /// <summary>
        /// Set to true only by the constructors for item ID 0; InitItemSlot sets it back to false
        /// even when it then returns on a null row.
        /// </summary>
        private readonly Property<bool> _privateIsEmptyProperty = new Property<bool>();
        public Property<bool> IsEmptyProperty
        {
            get { return _privateIsEmptyProperty; }
        }
        public bool IsEmpty
        {
            get { return IsEmptyProperty.GetValue(); }
            set { IsEmptyProperty.SetValue(value); }
        }

        private readonly Property<Type_ItemGradeType> _privateItemGradeTypeProperty = new Property<Type_ItemGradeType>();
        public Property<Type_ItemGradeType> ItemGradeTypeProperty
        {
            get { return _privateItemGradeTypeProperty; }
        }
        public Type_ItemGradeType ItemGradeType
        {
            get { return ItemGradeTypeProperty.GetValue(); }
            set { ItemGradeTypeProperty.SetValue(value); }
        }

        //--- Popup Context ---//
        private readonly Property<string> _privateItemNameProperty = new Property<string>();
        /// <summary>
        /// Name, description and size below come from the same table row as the slot icon.
        /// </summary>
        public Property<string> ItemNameProperty
        {
            get { return _privateItemNameProperty; }
        }
        public string ItemName
        {
            get { return ItemNameProperty.GetValue(); }
            set { ItemNameProperty.SetValue(value); }
        }

        // Item Desc Info
        private readonly Property<string> _privateItemDescProperty = new Property<string>();
        public Property<string> ItemDescProperty
        {
            get { return _privateItemDescProperty; }
        }
        public string ItemDesc
        {
            get { return ItemDescProperty.GetValue(); }
            set { ItemDescProperty.SetValue(value); }
        }

        // Item Size Info
        private readonly Property<bool> _privateIsShowSizeInfoProperty = new Property<bool>();
        public Property<bool> IsShowSizeInfoProperty
        {
            get { return _privateIsShowSizeInfoProperty; }
        }
        public bool IsShowSizeInfo
        {
            get { return IsShowSizeInfoProperty.GetValue(); }
            set { IsShowSizeInfoProperty.SetValue(value); }
        }
        /// <summary>
        /// Always formatted as width X height, e.g. 2X3, even when IsShowSizeInfo is false because
        /// a side is 0.
        /// </summary>
        private readonly Property<string> _privateItemSizeProperty = new Property<string>();
        public Property<string> ItemSizeProperty
        {
            get { return _privateItemSizeProperty; }
        }
        public string ItemSize
        {
            get { return ItemSizeProperty.GetValue(); }
            set { ItemSizeProperty.SetValue(value); }
        }

        // Item Skin Color Info (Color A, B)
        private readonly Property<Color> _privateItemSkinColorAProperty = new Property<Color>();
        /// <summary>
        /// Skin layer A: color, atlas, sprite and visibility. InitItemSlot shows it only for a
        /// nonzero resolved color ID; layer B at ItemSkinColorB follows the same rules.
        /// </summary>
        public Property<Color> ItemSkinColorAProperty
        {
            get { return _privateItemSkinColorAProperty; }
        }
        public Color ItemSkinColorA
        {
            get { return ItemSkinColorAProperty.GetValue(); }
            set { ItemSkinColorAProperty.SetValue(value); }
        }

        private readonly Property<Type_AtlasType> _privateItemSkinA_AtlasTypeProperty = new Property<Type_AtlasType>();
        public Property<Type_AtlasType> ItemSkinA_AtlasTypeProperty
        {
            get { return _privateItemSkinA_AtlasTypeProperty; }
        }
        public Type_AtlasType ItemSkinA_AtlasType
        {
            get { return ItemSkinA_AtlasTypeProperty.GetValue(); }
            set { ItemSkinA_AtlasTypeProperty.SetValue(value); }
        }

        private readonly Property<string> _privateItemSkinA_SpriteNameProperty = new Property<string>();
        public Property<string> ItemSkinA_SpriteNameProperty
        {
            get { return _privateItemSkinA_SpriteNameProperty; }
        }
        public string ItemSkinA_SpriteName
        {
            get { return ItemSkinA_SpriteNameProperty.GetValue(); }
            set { ItemSkinA_SpriteNameProperty.SetValue(value); }
        }

        private readonly Property<bool> _privateItemSkinA_IsShowProperty = new Property<bool>();
        public Property<bool> ItemSkinA_IsShowProperty
        {
            get { return _privateItemSkinA_IsShowProperty; }
        }
        public bool ItemSkinA_IsShow
        {
            get { return ItemSkinA_IsShowProperty.GetValue(); }
            set { ItemSkinA_IsShowProperty.SetValue(value); }
        }

        private readonly Property<int> _privateItemSkinColorAIdProperty = new Property<int>();
        public Property<int> ItemSkinColorAIdProperty
        {
            get { return _privateItemSkinColorAIdProperty; }
        }
        public int ItemSkinColorAId
        {
            get { return ItemSkinColorAIdProperty.GetValue(); }
            set { ItemSkinColorAIdProperty.SetValue(value); }
        }

        private readonly Property<Color> _privateItemSkinColorBProperty = new Property<Color>();
        public Property<Color> ItemSkinColorBProperty
        {
            get { return _privateItemSkinColorBProperty; }
        }
        public Color ItemSkinColorB
        {
            get { return ItemSkinColorBProperty.GetValue(); }
            set { ItemSkinColorBProperty.SetValue(value); }
        }

        private readonly Property<Type_AtlasType> _privateItemSkinB_AtlasTypeProperty = new Property<Type_AtlasType>();
        public Property<Type_AtlasType> ItemSkinB_AtlasTypeProperty
        {
            get { return _privateItemSkinB_AtlasTypeProperty; }
        }
        public Type_AtlasType ItemSkinB_AtlasType
        {
            get { return ItemSkinB_AtlasTypeProperty.GetValue(); }
            set { ItemSkinB_AtlasTypeProperty.SetValue(value); }
        }

        private readonly Property<string> _privateItemSkinB_SpriteNameProperty = new Property<string>();
        public Property<string> ItemSkinB_SpriteNameProperty
        {
            get { return _privateItemSkinB_SpriteNameProperty; }
        }
        public string ItemSkinB_SpriteName
        {
            get { return ItemSkinB_SpriteNameProperty.GetValue(); }
            set { ItemSkinB_SpriteNameProperty.SetValue(value); }
        }

        private readonly Property<bool> _privateItemSkinB_IsShowProperty = new Property<bool>();
        public Property<bool> ItemSkinB_IsShowProperty
        {
            get { return _privateItemSkinB_IsShowProperty; }
        }
        public bool ItemSkinB_IsShow
        {
            get { return ItemSkinB_IsShowProperty.GetValue(); }
            set { ItemSkinB_IsShowProperty.SetValue(value); }
        }

        private readonly Property<int> _privateItemSkinColorBIdProperty = new Property<int>();
        public Property<int> ItemSkinColorBIdProperty
        {
            get { return _privateItemSkinColorBIdProperty; }
        }
        public int ItemSkinColorBId
        {
            get { return ItemSkinColorBIdProperty.GetValue(); }
            set { ItemSkinColorBIdProperty.SetValue(value); }
        }
        #endregion 

        /// <summary>
        /// Leaves every property at its default value; call InitItemSlot afterwards to fill the
        /// slot.
        /// </summary>
        public CDOutGameItemSlot()
            : base()
        {
        }
        
        #region Item slot 
        /// <summary>
        /// Builds the slot from an inventory stack. A null stack logs and returns before any
        /// property is set, and Item_ID 0 marks the slot empty. The stack's own ItemData is
        /// preferred and the item table is searched by ID only when it is null, so a stack carrying
        /// its row causes no lookup.
        /// </summary>
        public CDOutGameItemSlot(CDInventoryStackItem item)
        {
            if(item == null)
            {
                RsDebug.LogError("CDOutGameItemSlot.CDOutGameItemSlot() CDInventoryStackItem is Null!");
                return;
            }

            if(item.Item_ID == 0)
            {
                // Empty Inventory Context
                this.IsEmpty = true;
                return;
            }

            DBC_ItemData dbcItemData = item.ItemData;
            if(dbcItemData == null)
            {
                // Fallback lookup by ID; if the table has no row either, the slot stays unfilled
                // and only an error is logged.
                dbcItemData = DBC_ItemData.GetData(item.Item_ID);
                if (dbcItemData == null)
                {
                    RsDebug.LogError("CDOutGameItemSlot.CDOutGameItemSlot() Item_ID : {0}, DBC_itemData is Null!", item.Item_ID);
                    return;
                }
            }

            // The stack count decides whether the number is shown; no skin color overrides are
            // passed, so the table's default layer colors are used.
            InitItemSlot(dbcItemData, item.Item_Count);
        }

        /// <summary>
        /// Item_Count defaults to 1, which keeps the count hidden. ID 0 gives an empty slot, and an
        /// ID missing from the table logs and leaves the slot unfilled.
        /// </summary>
        public CDOutGameItemSlot(int Item_ID, int Item_Count = 1)
        {
            if(Item_ID == 0)
            {
                // Empty Inventory Context
                this.IsEmpty = true;
                return;
            }

            DBC_ItemData dbcItemData = DBC_ItemData.GetData(Item_ID);
            if (dbcItemData == null)
            {
                RsDebug.LogError("RsUIBaseItemSlotInfo.SetItemSlot() Item_ID : {0}, DBC_itemData is Null!", Item_ID);
                return;
            }

            InitItemSlot(dbcItemData, Item_Count); 
        }

        /// <summary>
        /// Builds the slot from a row already in hand; a null row logs and returns without touching
        /// IsEmpty.
        /// </summary>
        public CDOutGameItemSlot(DBC_ItemData dbcItemData, int Item_Count = 1)
        {
            if(dbcItemData == null)
            {
                RsDebug.LogError("RsUIBaseItemSlotInfo.SetItemSlot() DBC_itemData is Null!");
                return;
            }

            InitItemSlot(dbcItemData, Item_Count);
        }

        /// <summary>
        /// SkinColorAId and SkinColorBId override the table's layer colors only for CLOTHITEM items
        /// and only when nonzero; for any other item type they are ignored. IsEmpty is cleared
        /// first, before the null check, so a null row still leaves the slot marked non-empty with
        /// its earlier values.
        /// </summary>
        public void InitItemSlot(DBC_ItemData dbcItemData, int Item_Count = 1, int SkinColorAId = 0, int SkinColorBId = 0)
        {
            this.IsEmpty = false;
            if (dbcItemData == null)
            {
                RsDebug.LogError("RsUIBaseItemSlotInfo.SetItemSlot() DBC_itemData is Null!");
                return;
            }

            // The item's atlas is used for the icon and for both skin layers, so the layer sprites
            // are looked for in the same atlas as the icon.
            this.dbcItemData = dbcItemData;
                this.ItemIconAtlas = dbcItemData.AtlasType;
                // The icon sprite name is resolved through the atlas manager from the atlas type
                // and the icon ID as a string, not taken from the row directly.
                this.ItemIconName = RsUIAtlasManager.Get.GetSpriteName(dbcItemData.AtlasType, dbcItemData.IconId.ToString(), "dummy_item_icon");

                this.ItemSkinA_AtlasType = dbcItemData.AtlasType;
                this.ItemSkinB_AtlasType = dbcItemData.AtlasType;

            this.ItemCount = Item_Count;
            // A count of 1, 0 or below hides the number, while 5 shows it. UpdateItemSlotCount
            // repeats this rule and must stay in step with it.
            this.IsShowCount = (Item_Count > 1) ? true : false;

            this.ItemName = dbcItemData.Name;
            this.ItemDesc = RsString.GetWithFormat(dbcItemData.Desc);

            // Size info is shown only when both placement sides are positive: 2 by 3 shows, 0 by 3
            // hides.
            this.IsShowSizeInfo = (dbcItemData.PlaceWidth > 0 && dbcItemData.PlaceHeight > 0) ? true : false;
            this.ItemSize = string.Format("{0}X{1}", dbcItemData.PlaceWidth, dbcItemData.PlaceHeight);

            // ColorId is reused for both layers; each branch reassigns it, so layer A's value
            // never carries into layer B.
            int ColorId = 0;

            // Example: a CLOTHITEM with SkinColorAId 7 tints layer A with color 7; the same call
            // for a non-cloth item, or with 0, falls back to the row's SkinColorAId.
            if (dbcItemData.ItemType == Ref_ItemType.CLOTHITEM && SkinColorAId != 0)
            {
                ColorId = SkinColorAId;
            }
            else
            {
                ColorId = dbcItemData.SkinColorAId;
            }

            if (ColorId != 0)
            {
                // Set Item Slot A Color
                this.ItemSkinA_IsShow = true;
                this.ItemSkinA_SpriteName = dbcItemData.IconId_ColorA;
                this.ItemSkinColorA = RsUtil.GetColorById(ColorId);
            }
            else
            {
                // Hiding leaves ItemSkinA_SpriteName and ItemSkinColorA at their previous values;
                // only the visibility flag changes.
                this.ItemSkinA_IsShow = false;
            }

            // Layer B resolves its color exactly as layer A does, using SkinColorBId and
            // IconId_ColorB.
            if (dbcItemData.ItemType == Ref_ItemType.CLOTHITEM && SkinColorBId != 0)
            {
                ColorId = SkinColorBId;
            }
            else
            {
                ColorId = dbcItemData.SkinColorBId;
            }

            if (ColorId != 0)
            {
                // Set Item Slot B Color
                this.ItemSkinB_IsShow = true;
                this.ItemSkinB_SpriteName = dbcItemData.IconId_ColorB;
                this.ItemSkinColorB = RsUtil.GetColorById(ColorId);
            }
            else
            {
                this.ItemSkinB_IsShow = false;
            }
        }

        /// <summary>
        /// Changes only the count and its visibility, leaving icon, name and skin layers as
        /// InitItemSlot set them.
        /// </summary>
        public void UpdateItemSlotCount(int Item_Count)
        {
            this.ItemCount = Item_Count;
            this.IsShowCount = (Item_Count > 1) ? true : false;
        }
        #endregion
    }
}
