/*
 * Request carrying the new today message text in EditTodayMessage.
 */
namespace ZenteDex.Network
{
    public class REQ_PROFILE_EDIT_MESSAGE : Req_Base
    {
        public string EditTodayMessage;
    }
}
