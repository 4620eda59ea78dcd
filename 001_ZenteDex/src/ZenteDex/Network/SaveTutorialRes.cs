/*
 * Response to a tutorial save: the saved point, completedAllTutorial as an int, a popUp flag,
 * money, stack-item changes and dressroom items.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class SaveTutorialRes : Res_Valrinor
    {
        public int savePointId;
        public int completedAllTutorial;
        public bool popUp;
        public UserMoney money;
        public ModifiedInfo<int, UserStackItem> stackItemInventory;
        public List<UserDressroomItem> dressroom;
    }
}
