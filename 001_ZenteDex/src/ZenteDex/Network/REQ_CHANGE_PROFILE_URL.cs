/*
 * Request that changes the profile url at index Idx.
 */
namespace ZenteDex.Network
{
    public class REQ_CHANGE_PROFILE_URL : Req_Base
    {
        public int Idx;
    }
}
