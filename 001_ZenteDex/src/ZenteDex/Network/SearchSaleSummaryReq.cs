/*
 * Request asking for market sale summaries of the listed item ids.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class SearchSaleSummaryReq : Req_Valrinor
    {
        public List<int> itemIds;
        public override string Url { get { return "myhome_game://v1/market/sale/searchSummary"; } }
    }
}
