/*
 * Response to the sale registration, returning the created listing as a UserMarketSale.
 */
namespace ZenteDex.Network
{
    public class RegisterSaleRes : Res_Valrinor
    {
        public UserMarketSale sale;
    }
}
