/*
 * Profile update request; it adds no fields to Req_Base.
 */
namespace ZenteDex.Network
{
    public class REQ_PROFILE_UPDATE : Req_Base
    {
    }
}
