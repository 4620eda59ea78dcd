/*
 * Response holding one SaleSummaryInfo per summary the server returns.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class SearchSaleSummaryRes : Res_Valrinor
    {
        public List<SaleSummaryInfo> summarys;
    }
}
