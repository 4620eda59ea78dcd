/*
 * Reply to a cheat command: cheatCommand says which Command it was, dbUser holds an RsDBUser, and
 * zoneOpenDic maps int keys to lists of field objects.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class RES_CHEAT_COMMAND : Res_Base
    {
        public enum Command
        {
            /// <summary>
            /// None is the first member and so takes the value 0, which makes it the value of any
            /// Command field that is never set.
            /// </summary>
            None,
            ZoneOpen,
            AddInventorySlotCount,
            QuestAdd,
            GetGold,
            GetCash_free,
            GetHeart,
            SetUserLevel,
            AddUserExp,
            GetItem,
            GetAllMaterialItems,
            GetAllClothItems,
            GetAllFurnitureItems,
            GetAllEatableItems,
            SetShopNpcDayofWeek,
        }

        public Command cheatCommand;
        public RsDBUser dbUser;
        public Dictionary<int, List<RsDBFieldObject>> zoneOpenDic;
    }
}
