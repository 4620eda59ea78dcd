namespace ZenteDex.Network
{
    // The game event an article shares: type is a DBC_GameFeed id, value1/value2 its data, tags
    // comma-separated.
    public class GameFeed
    {
        public int type;
        public string tags;
        public string value1;
        public string value2;
    }
}
