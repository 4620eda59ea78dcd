/*
 * Reply echoing the EditTodayMessage text.
 */
namespace ZenteDex.Network
{
    public class RES_PROFILE_EDIT_MESSAGE : Res_Base
    {
        public string EditTodayMessage;
    }
}
