namespace ZenteDex.Network
{
    // The game event an article shares: type is a DBC_GameFeed id, value1/value2 its data.
    public class GameFeed
    {
        public int type;
        public string value1;
        public string value2;
    }
}
