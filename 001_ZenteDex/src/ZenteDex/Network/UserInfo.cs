/*
 * Full player state: profile, game data, deco info, inventories, NPC gf, quests and equipped
 * items, held as keyed maps.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class UserInfo
    {
        public UserProfile profile;
        public UserGameData gameData;
        public DecoInfo decoInfo;

        public int currentSlotCountOfStackItemInventory;
        /// <summary>
        /// Keyed by int, the type of UserItem.itemId; the dressroom maps use long, the type of
        /// UserItem.id.
        /// </summary>
        public Dictionary<int, UserStackItem> stackItemInventory;
        public Dictionary<long, UserDressroomItem> dressroomItems;

        public Dictionary<int, UserGFInfo> npcGoodFeelExps;
        public Dictionary<int, UserQuest> quests;

        public Dictionary<long, UserDressroomItem> equipedDressroomItems;        
    }
}
