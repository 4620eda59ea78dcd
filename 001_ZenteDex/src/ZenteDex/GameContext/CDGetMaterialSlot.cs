/*
 * Describes one place where a material can be obtained, built from either crafting data or
 * minigame data. Each constructor checks the place's open conditions against the player's data,
 * then fills bindable properties with the name, level, icon name and atlas type for the UI. Null
 * input leaves every property unset.
 */
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;
using EZData;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// The constructor used decides which of dbcCraftingData or dbcMinigameData is filled. The
    /// other one stays null.
    /// </summary>
    public class CDGetMaterialSlot : EZData.Context
    {
        public DBC_CraftingData dbcCraftingData;
        public DBC_MinigameData dbcMinigameData;
        UIAtlas setAtlas;
        readonly EZData.Property<bool> _privateIsOpenGetPlaceProperty = new EZData.Property<bool>();
        readonly EZData.Property<string> _privateGetPlaceNameProperty = new EZData.Property<string>();
        readonly EZData.Property<int> _privateGetPlaceLevelProperty = new EZData.Property<int>();
        readonly EZData.Property<string> _privateGetPlaceIconNameProperty = new EZData.Property<string>();
        readonly EZData.Property<Type_AtlasType> _privateIconAtlasTypeProperty = new EZData.Property<Type_AtlasType>();

        /// <summary>
        /// Crafting places always show level 1, and their icon and atlas come straight from the
        /// crafting data.
        /// </summary>
        public CDGetMaterialSlot(ZenteDex.GameData.DBC_CraftingData dbcCraftingData)
        {
            if (dbcCraftingData == null)
                return;
            this.dbcCraftingData = dbcCraftingData;
            // Checks each open condition in order and stops at the first one that fails.
            // IsOpenGetPlace therefore ends up true only when every condition passes.
            // OpenValueArray must be at least as long as OpenDataIdArray.
            for (int j = 0; j < dbcCraftingData.OpenDataIdArray.Length; j++)
            {
                this.IsOpenGetPlace = RsGlobalUserMgr.Get.MyData.IsOpenCondition(dbcCraftingData.OpenDataIdArray[j], dbcCraftingData.OpenValueArray[j]);
                if (this.IsOpenGetPlace == false)
                    break;
            }
            this.IconAtlasType = dbcCraftingData.AtlasType;

            this.GetPlaceName = dbcCraftingData.Name;
            this.GetPlaceLevel = 1;
            this.GetPlaceIconName = dbcCraftingData.IconId;
        }

        /// <summary>
        /// The icon and atlas come from the minigame's world data. If that world data is missing,
        /// only the minigame data and the open state are set, and the rest is left empty after the
        /// error is logged.
        /// </summary>
        public CDGetMaterialSlot(ZenteDex.GameData.DBC_MinigameData dbcMinigameData)
        {
            if (dbcMinigameData == null)
                return;
            this.dbcMinigameData = dbcMinigameData;

            for (int j = 0; j < dbcMinigameData.OpenDataIdArray.Length; j++)
            {
                this.IsOpenGetPlace = RsGlobalUserMgr.Get.MyData.IsOpenCondition(dbcMinigameData.OpenDataIdArray[j], dbcMinigameData.OpenValueArray[j]);
                if (this.IsOpenGetPlace == false)
                    break;

            }
            DBC_WorldData worldData = DBC_WorldData.GetData(dbcMinigameData.WorldId);
            if (worldData == null)
            {
                RsDebug.LogError("CDGetMaterialSlot DBC_WorldData.GetData({0}) is Null!", dbcMinigameData.WorldId);
                return;
            }
            this.IconAtlasType = worldData.AtlasType;

            this.GetPlaceName = dbcMinigameData.Name;
            this.GetPlaceLevel = dbcMinigameData.MinigameLevel;
            this.GetPlaceIconName = worldData.IconId;
        }

        /// <summary>
        /// Each value below is stored in a read-only EZData Property so that UI bindings pick up
        /// changes. The plain property reads and writes through it.
        /// </summary>
        public EZData.Property<bool> IsOpenGetPlaceProperty
        {
            get { return _privateIsOpenGetPlaceProperty; }
        }

        public bool IsOpenGetPlace
        {
            get { return IsOpenGetPlaceProperty.GetValue(); }
            set { IsOpenGetPlaceProperty.SetValue(value); }
        }

        public EZData.Property<string> GetPlaceNameProperty
        {
            get { return _privateGetPlaceNameProperty; }
        }

        public string GetPlaceName
        {
            get { return GetPlaceNameProperty.GetValue(); }
            set { GetPlaceNameProperty.SetValue(value); }
        }

        public EZData.Property<int> GetPlaceLevelProperty
        {
            get { return _privateGetPlaceLevelProperty; }
        }

        public int GetPlaceLevel
        {
            get { return GetPlaceLevelProperty.GetValue(); }
            set { GetPlaceLevelProperty.SetValue(value); }
        }

        public EZData.Property<string> GetPlaceIconNameProperty
        {
            get { return _privateGetPlaceIconNameProperty; }
        }

        public string GetPlaceIconName
        {
            get { return GetPlaceIconNameProperty.GetValue(); }
            set { GetPlaceIconNameProperty.SetValue(value); }
        }

        public EZData.Property<ZenteDex.GameData.Type_AtlasType> IconAtlasTypeProperty
        {
            get { return _privateIconAtlasTypeProperty; }
        }

        public ZenteDex.GameData.Type_AtlasType IconAtlasType
        {
            get { return IconAtlasTypeProperty.GetValue(); }
            set { IconAtlasTypeProperty.SetValue(value); }
        }
    }
}
