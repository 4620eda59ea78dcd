/*
 * Request with no body fields that calls the session daily-reset path.
 */
namespace ZenteDex.Network
{
    public class ResetDailyUserGameDataReq : Req_Valrinor
    {
        public override string Url { get { return "myhome_game://v1/session/resetDailyUserGameData"; } }
    }
}
