/*
 * Product detail reply for one ItemId, with long-keyed maps of listings and of profiles, both
 * starting empty.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class RES_MARKET_PRODUCT_DETAIL : Res_Base
    {
        public int ItemId;
        public Dictionary<long, RsDBMarketItem> UserProductDict = new Dictionary<long, RsDBMarketItem>();
        public Dictionary<long, RsDBProfile> UserProfileDict = new Dictionary<long, RsDBProfile>();
    }
}
