/*
 * Request for the user profile named by UserName.
 */
namespace ZenteDex.Network
{
    public class REQ_GET_USER_PROFILE : Req_Base
    {
        public string UserName;
    }
}
