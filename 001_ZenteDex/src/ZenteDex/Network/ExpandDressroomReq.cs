/*
 * Request that names one dressroom by dressroomId for the dressroom expand route given in Url.
 */
namespace ZenteDex.Network
{
    public class ExpandDressroomReq : Req_Valrinor
    {
        public int dressroomId;
        public override string Url { get { return "myhome_game://v1/inventory/dressroom/expand"; } }
    }
}
