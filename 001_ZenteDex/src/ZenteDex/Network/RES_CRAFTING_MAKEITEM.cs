/*
 * Crafting reply with the crafting id, the exp added and a level-up flag, profile and level info,
 * rare items as an int map, and inventory changes.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class RES_CRAFTING_MAKEITEM : Res_Base
    {
        public int CraftingID;
        public int AddUserExp;
        public bool IsUserLevelUp;
        public RsDBProfile Profile;
        public RsDBLevelInfo LevelInfo;
        /// <summary>
        /// GetRareItems and InventoryModifiedInfo are created with the object, so neither is null
        /// on a newly built instance.
        /// </summary>
        public Dictionary<int, int> GetRareItems = new Dictionary<int, int>();
        public RsPacketInventoryModifiedInfo InventoryModifiedInfo = new RsPacketInventoryModifiedInfo();
    }
}
