/*
 * Product list reply that maps int item ids to int values, starting empty.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class RES_MARKET_PRODUCT_LIST : Res_Base
    {
        public Dictionary<int, int> ProductItemIdDict = new Dictionary<int, int>();
    }
}
