/*
 * Request that adds items from AddItemDict, an int-to-int map that starts empty.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class REQ_ITEM_ADD : Req_Base
    {
        public Dictionary<int, int> AddItemDict = new Dictionary<int, int>();
    }
}
