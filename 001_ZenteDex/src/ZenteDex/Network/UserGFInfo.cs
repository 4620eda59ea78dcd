/*
 * Pairs an NPC id with an int gf exp value.
 */
namespace ZenteDex.Network
{
    public class UserGFInfo
    {
        public int npcId;
        public int gfExp;
    }
}
