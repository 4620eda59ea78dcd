/*
 * Reply with a list of UserMarketSale entries, a userMarketId, and a string-keyed map of
 * UserBriefProfile entries.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetMySalesRes : Res_Valrinor
    {
        public List<UserMarketSale> sales;
        public int userMarketId;
        public Dictionary<string, UserBriefProfile> salesProfileInfo;
    }
}
