/*
 * Request that registers a player request for an item id, count and price at the player-request
 * register path.
 */
namespace ZenteDex.Network
{
    public class RegisterUserPlayerRequestReq : Req_Valrinor
    {
        public int itemId;
        public int itemCount;
        public int itemPrice;
        public override string Url { get { return "myhome_game://v1/request/player/register"; } }
    }
}
