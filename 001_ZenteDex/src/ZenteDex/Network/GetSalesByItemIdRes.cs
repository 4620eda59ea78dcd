/*
 * Reply with UserMarketSale entries and, beside them, a string-keyed map of UserBriefProfile
 * entries.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetSalesByItemIdRes : Res_Valrinor
    {
        public List<UserMarketSale> sales;
        public Dictionary<string, UserBriefProfile> salesProfileInfo;
    }
}
