/*
 * Request to write a comment on a timeline article; Url gives its fixed endpoint, and the public
 * fields carry the comment.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class WriteCommentReq : Req_Valrinor
    {
        public string articleId;
        public string content;
        public string commenterNickname;
        public int commenterLevel;
        public List<string> tagePlayerIds;
        public override string Url { get { return "myhome_social://v1/timeline/writeComment"; } }
    }
}
