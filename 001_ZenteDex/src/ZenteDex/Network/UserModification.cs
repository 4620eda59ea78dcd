/*
 * Change sets for stack items, field objects and dressroom items, plus changed quests and
 * achievements keyed by int.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class UserModification
    {
        public ModifiedInfo<int, UserStackItem> stackItemInventory;
        public ModifiedInfo<long, UserFieldObject> fieldObjects;
        public ModifiedInfo<long, UserDressroomItem> dressroom;
        public Dictionary<int, UserQuest> changeQuest;
        public Dictionary<int, UserAchievement> changeAchieve;
    }
}
