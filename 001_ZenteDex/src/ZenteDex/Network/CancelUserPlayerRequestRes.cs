/*
 * Result of cancelling a player request: only the updated money.
 */
namespace ZenteDex.Network
{
    public class CancelUserPlayerRequestRes : Res_Valrinor
    {
        public UserMoney money;
    }
}
