/*
 * Visit request that names the user to visit by VisitUserID.
 */
namespace ZenteDex.Network
{
    public class REQ_VISIT_USER : Req_Base
    {
        public string VisitUserID;
    }
}
