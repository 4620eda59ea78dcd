/*
 * One loading-screen image entry: URL, source flags, show flag and rolling time.
 */
namespace ZenteDex.Network
{
    public class LoadingImage
    {
        public int id;
        public string imageUrl;
        public bool isResource;
        public bool isApp;
        public bool isShow;
        public int rollingTime;
    }
}
