/*
 * A plain data record for one feed article: author, level fields, content, tag, two free values,
 * timestamps, counts and its comment list.
 */
using System.Collections.Generic;
using ZenteDex.Network;

public class GameFeedArticle
{
    public string articleId;
    public string authorId;
    public string nickname;
    public int level;
    public int type;
    public int openLevel;
    public string content;
    public string tag;
    public string value1;
    public string value2;
    public long regDate;
    public long modDate;
    public int loveCount;
    public int commentCount;
    public List<ArticleComment> Comments;
}
