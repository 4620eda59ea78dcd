/*
 * One placed object in a field and zone, with position, flip, upgrade state, farming times and
 * item lists.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class UserFieldObject
    {
        /// <summary>
        /// Values for state; 1 marks an object in the middle of an upgrade.
        /// </summary>
        public const int STATE_NORMAL = 0;
        public const int STATE_ON_UPGRADING = 1;

        public long modTime;

        public long id;
        public long parentId;

        public int fieldId;
        public int zoneId;
        public int itemId;
        
        public int state;
        public long upgradeTime;

        public bool isFlip;
        public int posX;
        public int posY;

        public int buffedFarmExp;
        public int buffedFarmAmount;
        
        public int farmingDataId;
        public long seedTime;
        public long harvestTime;

        /// <summary>
        /// The gacha and quest lists come as id and amount pairs, and nothing here keeps each pair
        /// the same length.
        /// </summary>
        public List<int> gachaRareItemIdList;
        public List<int> gachaRareItemAmountList;

        public List<int> questItemIdList;
        public List<int> questItemAmountList;
        
        public int remainedCount;
    }
}
