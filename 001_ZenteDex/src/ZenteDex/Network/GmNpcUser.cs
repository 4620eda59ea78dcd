/*
 * Links an NPC id to a player id, with a friend flag.
 */
namespace ZenteDex.Network
{
    public class GmNpcUser
    {
        public int npcId;
        public string playerId;
        public bool isFriend;
    }
}
