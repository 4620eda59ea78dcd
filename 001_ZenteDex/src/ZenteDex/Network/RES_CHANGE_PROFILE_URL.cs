/*
 * Reply to a profile url change, pairing Idx with the Url string.
 */
namespace ZenteDex.Network
{
    public class RES_CHANGE_PROFILE_URL : Res_Base
    {
        public int Idx;
        public string Url;
    }
}
