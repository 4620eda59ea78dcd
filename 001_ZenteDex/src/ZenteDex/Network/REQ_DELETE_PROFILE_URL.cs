/*
 * Request that deletes the profile url at index Idx.
 */
namespace ZenteDex.Network
{
    public class REQ_DELETE_PROFILE_URL : Req_Base
    {
        public int Idx;
    }
}
