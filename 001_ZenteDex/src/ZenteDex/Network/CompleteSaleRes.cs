/*
 * Result of completing a sale: the sale and the updated money.
 */
namespace ZenteDex.Network
{
    public class CompleteSaleRes : Res_Valrinor
    {
        public UserMarketSale sale;
        public UserMoney money;
    }
}
