/*
 * Request for market product entries of the item ids in a list that starts empty.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class REQ_MARKET_PRODUCT_LIST : Req_Base
    {
        public List<int> ProductItemIdList = new List<int>();
    }
}
