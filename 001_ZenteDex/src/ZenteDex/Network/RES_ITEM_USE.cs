/*
 * Item use reply holding the same two maps as the request, one keyed by int and one by long, both
 * starting empty.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class RES_ITEM_USE : Res_Base
    {
        public Dictionary<int, int> UseItemDict = new Dictionary<int, int>();
        public Dictionary<long, int> UseUniqItemDict = new Dictionary<long, int>();
    }
}
