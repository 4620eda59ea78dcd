/*
 * Response to visiting another home: friend info, today's visit count, equipment, field data, food
 * tables, harvested hearts, market sales, visiteeMarketId and player requests.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class VisitToOtherHomeRes : Res_Valrinor
    {
        public FriendInfo info;
        public int todayVisitCount;
        public List<UserDressroomItem> equipments;
        public UserFieldData userFieldData;
        public List<UserFoodTable> foodTable;
        public List<UserHarvestFriendHeart> harvestedFriendHeart;
        public List<UserMarketSale> sales;
        public int visiteeMarketId;
        public List<UserPlayerRequest> playerRequests;
    }
}
