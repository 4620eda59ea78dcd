/*
 * Response to the daily reset call, carrying intervalNextDailyReset as a long.
 */
namespace ZenteDex.Network
{
    public class ResetDailyUserGameDataRes : Res_Valrinor
    {
        public long intervalNextDailyReset;
    }
}
