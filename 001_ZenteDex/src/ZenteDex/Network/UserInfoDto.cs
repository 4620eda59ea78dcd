/*
 * List-based form of player state with tutorials and per-field item counts as string-to-int maps,
 * where UserInfo uses keyed maps instead.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class UserInfoDto
    {
        public UserGameData gameData;

        public int currentSlotCountOfStackItemInventory;
        public List<UserStackItem> stackItemInventory;
        public List<UserDressroomItem> dressroomItems;

        public List<Dictionary<string, int>> itemCountOnField;

        public List<UserTutorial> userTutorials;
    }
}
