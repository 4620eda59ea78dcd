/*
 * Item use request with two maps that both start empty: UseItemDict keyed by int and
 * UseUniqItemDict keyed by long.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class REQ_ITEM_USE : Req_Base
    {
        public Dictionary<int, int> UseItemDict = new Dictionary<int, int>();
        public Dictionary<long, int> UseUniqItemDict = new Dictionary<long, int>();
    }
}
