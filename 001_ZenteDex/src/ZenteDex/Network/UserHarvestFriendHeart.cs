/*
 * A heart harvest from a friend's field object, with item ids and counts kept both as strings and
 * as int lists.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class UserHarvestFriendHeart
    {
        public string friendId;
        public long friendFieldObjectId;
        public int heartCnt;

        /// <summary>
        /// The string and list forms are separate fields, and nothing here keeps them in step.
        /// </summary>
        public string itemIds;
        public List<int> itemIdList;
        public string itemCounts;
        public List<int> itemCountList;
    }
}
