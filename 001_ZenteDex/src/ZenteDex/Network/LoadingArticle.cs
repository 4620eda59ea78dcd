/*
 * One loading-screen text entry with its type, progress value and show flag.
 */
namespace ZenteDex.Network
{
    public class LoadingArticle
    {
        public int id;
        public int loadingType;
        public string article;
        public int progress;
        public bool isShow;
    }
}
