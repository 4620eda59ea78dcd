/*
 * Request that saves the tutorial progress point savePointId.
 */
namespace ZenteDex.Network
{
    public class SaveTutorialReq : Req_Valrinor
    {
        public int savePointId;
        public override string Url { get { return "myhome_game://v1/tutorial/save"; } }
    }
}
