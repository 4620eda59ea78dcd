/*
 * Request for the market sales of one itemId, starting at offset; unlike the paged timeline
 * requests, it sends no limit.
 */
namespace ZenteDex.Network
{
    public class GetSalesByItemIdReq : Req_Valrinor
    {
        public int itemId;
        public int offset;
        public override string Url { get { return "myhome_game://v1/market/sale/getByItemId"; } }
    }
}
