/*
 * Request carrying a cheat message text and an IgnoreInventoryMaxCheck flag.
 */
namespace ZenteDex.Network
{
    public class REQ_CHEAT_COMMAND : Req_Base
    {
        public string cheatMessage;
        public bool IgnoreInventoryMaxCheck;
    }
}
