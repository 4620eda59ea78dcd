/*
 * Request that sets the main profile index to Idx.
 */
namespace ZenteDex.Network
{
    public class REQ_SET_MAINPROFILE_IDX : Req_Base
    {
        public int Idx;
    }
}
