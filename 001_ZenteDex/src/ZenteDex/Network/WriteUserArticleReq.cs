/*
 * Request to write a plain user article, with nickname, level, text, open level and language, at a
 * fixed endpoint.
 */
namespace ZenteDex.Network
{
    public class WriteUserArticleReq : Req_Valrinor
    {
        public string nickname;
        public int level;
        public string content;
        public int openLevel;
        public string lang;
        public override string Url { get { return "myhome_social://v1/timeline/writeUserArticle"; } }
    }
}
