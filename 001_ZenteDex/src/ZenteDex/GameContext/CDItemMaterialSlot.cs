/*
 * Backs one crafting-material slot in the UI. For a required item ID and count, it looks up the
 * item table row and compares the player's held count with the requirement. It then publishes the
 * icon, a "have/need" text and an enough-or-lack flag through bound properties. The static
 * SetItemMaterialSlot is the usual entry point: it walks an array of RsUIItemMaterialSlot views,
 * builds one context per required item through SetCraftingRecipeDetail, and fills the remaining
 * views with empty, hidden contexts. ItemHaveCount and ItemRequireCount are stored so that
 * UpdateSelectedCount can rescale the text later without another lookup.
 */
using System.Collections.Generic;

namespace ZenteDex.GameContext
{
    public class CDItemMaterialSlot : EZData.Context
    {
        #region Property
        readonly EZData.Property<string> _privateRequireCountTextProperty = new EZData.Property<string>();
        public EZData.Property<string> RequireCountTextProperty { get { return _privateRequireCountTextProperty; } }
        public string RequireCountText
        {
            get { return RequireCountTextProperty.GetValue(); }
            set { RequireCountTextProperty.SetValue(value); }
        }

        readonly EZData.Property<string> _privateItemIconNameProperty = new EZData.Property<string>();
        public EZData.Property<string> ItemIconNameProperty { get { return _privateItemIconNameProperty; } }
        public string ItemIconName
        {
            get { return ItemIconNameProperty.GetValue(); }
            set { ItemIconNameProperty.SetValue(value); }
        }

        readonly EZData.Property<string> _privateItemGradeProperty = new EZData.Property<string>();
        public EZData.Property<string> ItemGradeProperty { get { return _privateItemGradeProperty; } }
        public string ItemGrade
        {
            get { return ItemGradeProperty.GetValue(); }
            set { ItemGradeProperty.SetValue(value); }
        }

        readonly EZData.Property<bool> _privateIsShowGradeProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsShowGradeProperty { get { return _privateIsShowGradeProperty; } }
        public bool IsShowGrade
        {
            get { return IsShowGradeProperty.GetValue(); }
            set { IsShowGradeProperty.SetValue(value); }
        }

        readonly EZData.Property<GameData.Type_ItemGradeType> _privateItemGradeTypeProperty = new EZData.Property<GameData.Type_ItemGradeType>();
        public EZData.Property<GameData.Type_ItemGradeType> ItemGradeTypeProperty { get { return _privateItemGradeTypeProperty; } }
        public GameData.Type_ItemGradeType ItemGradeType
        {
            get { return ItemGradeTypeProperty.GetValue(); }
            set { ItemGradeTypeProperty.SetValue(value); }
        }

        readonly EZData.Property<bool> _privateIsEmptyMaterialSlotProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsEmptyMaterialSlotProperty { get { return _privateIsEmptyMaterialSlotProperty; } }
        public bool IsEmptyMaterialSlot
        {
            get { return IsEmptyMaterialSlotProperty.GetValue(); }
            set { IsEmptyMaterialSlotProperty.SetValue(value); }
        }

        readonly EZData.Property<bool> _privateIsShowMaterialSlotProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsShowMaterialSlotProperty { get { return _privateIsShowMaterialSlotProperty; } }
        public bool IsShowMaterialSlot
        {
            get { return IsShowMaterialSlotProperty.GetValue(); }
            set { IsShowMaterialSlotProperty.SetValue(value); }
        }

        /// <summary>
        /// Set only from the held-versus-required comparison during setup. UpdateSelectedCount does
        /// not refresh it, so it reflects the requirement of a single craft.
        /// </summary>
        readonly EZData.Property<Type_EnoughMaterial> _privateEnoughMaterialTypeProperty = new EZData.Property<Type_EnoughMaterial>();
        public EZData.Property<Type_EnoughMaterial> EnoughMaterialTypeProperty { get { return _privateEnoughMaterialTypeProperty; } }
        public Type_EnoughMaterial EnoughMaterialType
        {
            get { return EnoughMaterialTypeProperty.GetValue(); }
            set { EnoughMaterialTypeProperty.SetValue(value); }
        }
        
        readonly EZData.Property<bool> _privateIsShowItemIconProperty = new EZData.Property<bool>();
        public EZData.Property<bool> IsShowItemIconProperty { get { return _privateIsShowItemIconProperty; } }
        public bool IsShowItemIcon
        {
            get { return IsShowItemIconProperty.GetValue(); }
            set { IsShowItemIconProperty.SetValue(value); }
        }

        readonly EZData.Property<GameData.Type_AtlasType> _privateIconAtlasTypeProperty = new EZData.Property<GameData.Type_AtlasType>();
        public EZData.Property<GameData.Type_AtlasType> IconAtlasTypeProperty { get { return _privateIconAtlasTypeProperty; } }
        public GameData.Type_AtlasType IconAtlasType
        {
            get { return IconAtlasTypeProperty.GetValue(); }
            set { IconAtlasTypeProperty.SetValue(value); }
        }

        #endregion 

        #region MemeberVariable
        /// <summary>
        /// ItemID also keys the cached ItemData lookup; changing it makes the next ItemData read
        /// reload the row.
        /// </summary>
        public int ItemID;
        /// <summary>
        /// Required count for one craft; UpdateSelectedCount multiplies it by the chosen craft
        /// count.
        /// </summary>
        public int ItemRequireCount;
        /// <summary>
        /// Held count captured from the user's data during setup. It is not re-read afterwards, so
        /// a later inventory change needs the slot rebuilt.
        /// </summary>
        int ItemHaveCount;
        /// <summary>
        /// Created on first setup and reused after that, then re-initialised with the item row and
        /// a count of 1.
        /// </summary>
        public CDOutGameItemSlot BaseItemInfo;
        #endregion

        #region Function
        public CDItemMaterialSlot() : base() { }
        /// <summary>
        /// Builds a visible slot without a view object, so it does no icon work and leaves
        /// IsEmptyMaterialSlot false. If the item row is missing, it logs and returns with only
        /// IsShowMaterialSlot and ItemID set, leaving the counts and text unset.
        /// </summary>
        public CDItemMaterialSlot(int ItemID, int Count)
        {
            IsShowMaterialSlot = true;
            this.ItemID = ItemID;
            var dbcItemData = ItemData;
            if (null == dbcItemData)
            {
                RsDebug.LogError("CDItemMaterialSlot() DBC_ItemData.GetData({0}) is null!", ItemID);
                return;
            }

            ItemHaveCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(ItemID);
            ItemRequireCount = Count;

            RequireCountText = string.Format("{0}/{1}", ItemHaveCount, Count);

            // The comparison is inclusive: holding 5 of a required 5 counts as EnoughMaterial,
            // while holding 3 of 5 gives "3/5" and LackMaterial.
            EnoughMaterialType = ItemHaveCount >= Count ? Type_EnoughMaterial.EnoughMaterial : Type_EnoughMaterial.LackMaterial;

            if (BaseItemInfo == null)
                BaseItemInfo = new CDOutGameItemSlot();
            BaseItemInfo.InitItemSlot(dbcItemData, 1);
        }

        /// <summary>
        /// Delegates entirely to SetCraftingRecipeDetail, so construction and a later re-setup
        /// share one path.
        /// </summary>
        public CDItemMaterialSlot(RsUIItemMaterialSlot ItemSlot, bool IsEmptyMaterialSlot, int ItemID, int Count, bool IsActive)
        {
            SetCraftingRecipeDetail(ItemSlot, IsEmptyMaterialSlot, ItemID, Count, IsActive);
        }

        GameData.DBC_ItemData m_ItemData;
        /// <summary>
        /// Returns a cached row, reloading it whenever none is cached or the cached row's ItemId no
        /// longer matches ItemID. An ItemID of 0 is logged but still looked up. A missing row is
        /// logged and returned as null, which leaves the cache empty so the next read tries again.
        /// </summary>
        public GameData.DBC_ItemData ItemData
        {
            get
            {
                if (null == m_ItemData || m_ItemData.ItemId != ItemID)
                {
                    if (ItemID == 0)
                    {
                        RsDebug.LogError("CDInventoryStackItem.ItemID is Empty!");
                    }

                    m_ItemData = GameData.DBC_ItemData.GetData(ItemID);
                    if (null == m_ItemData)
                    {
                        RsDebug.LogError("DBC_ItemData.GetData({0}) is Null!", ItemID);
                    }
                }
                return m_ItemData;
            }
        }
        /// <summary>
        /// Visibility, ID and the empty flag are set first, so an empty or failing slot still shows
        /// the right state before the early returns. For an empty slot, the view's spawned object
        /// is despawned and no counts or text are set. Otherwise, both the item row and the view
        /// must exist before the icon and count fields are filled.
        /// </summary>
        public void SetCraftingRecipeDetail(RsUIItemMaterialSlot ItemSlot, bool IsEmptyMaterialSlot, int ItemID, int Count, bool IsActive)
        {
            IsShowMaterialSlot = IsActive;
            this.ItemID = ItemID;
            this.IsEmptyMaterialSlot = IsEmptyMaterialSlot;

            if (IsEmptyMaterialSlot)
            {
                if (null != ItemSlot && null != ItemSlot.m_ObjectHandler)
                {
                    ItemSlot.m_ObjectHandler.DespawnObject();
                }
                return;
            }

            // Unlike the two-argument constructor, this reads the table directly instead of going
            // through the cached ItemData property.
            var dbcItemData = GameData.DBC_ItemData.GetData(ItemID);
            if (null == dbcItemData)
            {
                RsDebug.LogError("SetCraftingMakeWindow.SetMakeRecipeSlotList() DBC_ItemData.GetData({0}) is null!", ItemID);
                return;
            }
            
            if (null == ItemSlot)
            {
                RsDebug.LogError("SetCraftingMakeWindow.SetMakeRecipeSlotList() ItemSlot is null! ItemID : {0}", ItemID);
                return;
            }

            SetIconSprite(ItemSlot, dbcItemData);

            ItemHaveCount = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(ItemID);
            ItemRequireCount = Count;

            RequireCountText = string.Format("{0}/{1}", ItemHaveCount, Count);

            EnoughMaterialType = ItemHaveCount >= Count ? Type_EnoughMaterial.EnoughMaterial : Type_EnoughMaterial.LackMaterial;

            if (BaseItemInfo == null)
                BaseItemInfo = new CDOutGameItemSlot();
            BaseItemInfo.InitItemSlot(dbcItemData, 1);
        }

        /// <summary>
        /// Requires the view, its object handler and the item row. Any null skips the whole method
        /// and leaves the icon fields as they were.
        /// </summary>
        public void SetIconSprite(RsUIItemMaterialSlot ItemSlot, GameData.DBC_ItemData dbcItemData)
        {
            if (null == ItemSlot ||
                null == ItemSlot.m_ObjectHandler ||
                null == dbcItemData)
                return;

            if (ItemSlot.m_BaseItemInfo != null)
                ItemSlot.m_BaseItemInfo.SetItemSlot(dbcItemData, 1);

            bool bSetTk2d;
            // IsShowItemIcon takes the bSetTk2d result of this call, while ItemIconName and
            // IconAtlasType are set regardless of it.
            RsUtil.SetTk2dSprite(ItemSlot.m_ObjectHandler, dbcItemData, ItemSlot.m_ItemIconSprite, out bSetTk2d);

            ItemIconName = RsUIAtlasManager.Get.GetSpriteName(dbcItemData.AtlasType, dbcItemData.IconId.ToString(), "dummy_item_icon");
            IsShowItemIcon = bSetTk2d;
            IconAtlasType = dbcItemData.AtlasType;
        }

        /// <summary>
        /// Scales only the needed side of the text. With 3 held, 5 required per craft and makeCount
        /// 2, it shows "3/10". The held count and EnoughMaterialType are not refreshed, and a
        /// makeCount of 0 shows "3/0".
        /// </summary>
        public void UpdateSelectedCount(int makeCount)
        {
            RequireCountText = string.Format("{0}/{1}", ItemHaveCount, ItemRequireCount * makeCount);
        }
        #endregion

        #region Static
        /// <summary>
        /// Rebuilds ItemMaterialSlotList in place, one context per view. Requirement IDs and values
        /// are paired by index. Mismatched lengths or a null list return without touching the views
        /// or the list. Each requirement gets a filled slot bound to the view at the same index,
        /// and the views after those get empty, hidden slots with ItemID 0. For example, 2
        /// requirements and 4 views give filled slots 0–1 and empty slots 2–3, and the list ends
        /// with 4 entries in view order.
        /// </summary>
        public static void SetItemMaterialSlot(RsUIItemMaterialSlot[] ItemMaterialSlots,
                                               int[] ReqItemIDArray,
                                               int[] ReqItemValueArray,
                                               ref List<CDItemMaterialSlot> ItemMaterialSlotList)
        {
            if (ReqItemIDArray.Length != ReqItemValueArray.Length)
                return;

            if (null == ItemMaterialSlotList)
                return;
            ItemMaterialSlotList.Clear();

            int ItemIndex = 0;
            for (int i = 0; i < ReqItemIDArray.Length; i++)
            {
                var itemMaterialSlot = new CDItemMaterialSlot(ItemMaterialSlots[i], false, ReqItemIDArray[i], ReqItemValueArray[i], true);
                ItemMaterialSlots[i].SetContext(itemMaterialSlot);
                ItemMaterialSlotList.Add(itemMaterialSlot);
                ItemIndex++;
            }

            // ItemIndex equals the number of requirements here, so this loop starts at the first
            // unused view.
            for (int i = ItemIndex; i < ItemMaterialSlots.Length; i++)
            {
                var itemMaterialSlot = new CDItemMaterialSlot(ItemMaterialSlots[i], true, 0, 0, false);
                ItemMaterialSlotList.Add(itemMaterialSlot);
                ItemMaterialSlots[i].SetContext(itemMaterialSlot);
            }
        }
        #endregion
    }
}
