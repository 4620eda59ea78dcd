/*
 * Reply to the sale table expansion, with a UserMoney value and a userMarketId.
 */
namespace ZenteDex.Network
{
    public class ExpandSaleTableRes : Res_Valrinor
    {
        public UserMoney money;
        public int userMarketId;
    }
}
