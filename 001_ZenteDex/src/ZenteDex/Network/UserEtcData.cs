/*
 * A per-player string value stored under two string keys.
 */
namespace ZenteDex.Network
{
    public class UserEtcData
    {
        public long seq;
        public string playerId;
        public string key1;
        public string key2;
        public string val;
    }
}
