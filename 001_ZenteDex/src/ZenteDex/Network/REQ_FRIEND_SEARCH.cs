/*
 * Friend search request carrying the SearchText to look up.
 */
namespace ZenteDex.Network
{
    public class REQ_FRIEND_SEARCH : Req_Base
    {
        public string SearchText;
    }
}
