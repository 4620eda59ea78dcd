namespace ZenteDex.Network
{
    public class ReadingHistory
    {
        // How the reader has marked an article or comment.
        public enum PreferenceType
        {
            NONE,
            LOVE,
            REPORT,
            DISCARD,
        }
    }
}
