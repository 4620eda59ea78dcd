/*
 * Visit reply for VisitUserID: profile, character, home, level and market data, friend and visitor
 * lists, the visit friend, lists of acquired object and eaten food keys, and friend requests keyed
 * by long.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class RES_VISIT_USER : Res_Base
    {
        public string VisitUserID;
        public RsDBProfile Profile;
        public RsDBChar Char;
        public RsDBHome Home;
        public RsDBLevelInfo LevelInfo;
        public RsDBMarket Market;
        public List<RsFriendInfo> FriendInfos;
        public List<RsFriendInfo> MyVisitorInfos;
        public RsFriendInfo VisitFriendInfo;
        /// <summary>
        /// Unlike those in RES_VISIT_HEART_ACQUIRE, these lists have no initializer, so they stay
        /// null unless something sets them.
        /// </summary>
        public List<long> AcquireObjectUniqueKeyList;
        public List<long> EatFoodUniqueKeyList;
        public Dictionary<long, RsDBRequestItem> FriendRequests;
    }
}
