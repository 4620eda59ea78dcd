/*
 * Profile info edit reply carrying an RsDBProfile.
 */
namespace ZenteDex.Network
{
    public class RES_PROFILE_EDIT_INFO : Res_Base
    {
        public RsDBProfile dbProfile;
    }
}
