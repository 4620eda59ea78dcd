/*
 * Holds a minimal player summary: id, nickname, profile URL and level.
 */
namespace ZenteDex.Network
{
    public class BriefPlayer
    {
		public string playerId;
		public string nickname;
		public string profileUrl;
		public int level;	
    }
}
