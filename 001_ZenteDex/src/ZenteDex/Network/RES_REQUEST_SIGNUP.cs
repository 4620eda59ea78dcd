/*
 * Signup reply with a price type and value and the added request item.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class RES_REQUEST_SIGNUP : Res_Base
    {
        public Ref_PriceType PriceType;
        public int PriceValue;
        public RsDBRequestItem AddRequestItem;
    }
}
