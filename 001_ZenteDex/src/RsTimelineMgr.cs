/*
 * Holds the single shared cache of timeline articles and comments, which screens read straight
 * from the public lists. Database rows are copied field by field into feed objects, and their
 * dates are turned into Unix timestamps by RsUtil.DateTimeToUnixTimeStamp. Every article, whether
 * it comes from a page or was just written, goes through SetArticle, so an articleId appears at
 * most once in ArticleList. Comments are only appended and are never merged by id. ArticleClear
 * and CommentClear empty the lists so a reload can start again from the first page.
 */
using System.Collections.Generic;
using ZenteDex.Network;

/// <summary>
/// 받아 온 타임라인 게시물과 댓글 모음. 페이지 단위로 받은 것을 뒤에 이어 붙이고, 처음부터 다시 받을 때 비운다.
/// </summary>
public class RsTimelineMgr
{
    private static readonly RsTimelineMgr m_Instance = new RsTimelineMgr();
    public static RsTimelineMgr Get { get { return m_Instance; } }

    public List<GameFeedArticle> ArticleList = new List<GameFeedArticle>();
    public List<ArticleComment> CommentList = new List<ArticleComment>();
    public List<Comment> Comments = new List<Comment>();

    public void ArticleClear()
    {
        ArticleList.Clear();
    }

    public void CommentClear()
    {
        CommentList.Clear();
        Comments.Clear();
    }

    /// <summary>
    /// 받은 게시물을 목록 뒤에 붙인다. 이미 있는 게시물은 새 값으로 바꾼다.
    /// </summary>
    public void SetByArticle(List<RsDBGameFeedArticle> articles)
    {
        if (articles == null)
            return;

        // The input order is kept because each new article is added at the end, so a later page
        // lands after the earlier ones.
        foreach (RsDBGameFeedArticle dbArticle in articles)
        {
            GameFeedArticle article = new GameFeedArticle();
            article.articleId = dbArticle.articleId;
            article.authorId = dbArticle.authorId;
            article.nickname = dbArticle.nickname;
            article.level = dbArticle.level;
            article.type = dbArticle.type;
            article.openLevel = dbArticle.openLevel;
            article.content = dbArticle.content;
            article.tag = dbArticle.tag;
            article.value1 = dbArticle.value1;
            article.value2 = dbArticle.value2;
            article.regDate = RsUtil.DateTimeToUnixTimeStamp(dbArticle.regDate);
            article.modDate = RsUtil.DateTimeToUnixTimeStamp(dbArticle.modDate);
            article.loveCount = dbArticle.loveCount;
            article.commentCount = dbArticle.commentCount;
            SetArticle(article, false);
        }
    }

    /// <summary>
    /// 방금 쓴 게시물을 목록 맨 앞에 넣는다.
    /// </summary>
    public void AddArticle(Article article)
    {
        if (article == null)
            return;

        GameFeedArticle feedArticle = new GameFeedArticle();
        feedArticle.articleId = article.articleId;
        feedArticle.authorId = article.authorId;
        feedArticle.nickname = article.nickname;
        feedArticle.level = article.level;
        feedArticle.type = (int)article.type;
        feedArticle.openLevel = article.openLevel;
        feedArticle.content = article.content;
        // A freshly written article carries only its registration time, so regTime is used for
        // both regDate and modDate, while tag, value1 and value2 keep their defaults.
        feedArticle.regDate = article.regTime;
        feedArticle.modDate = article.regTime;
        feedArticle.loveCount = article.loveCount;
        feedArticle.commentCount = article.commentCount;
        SetArticle(feedArticle, true);
    }

    /// <summary>
    /// Finds the article with a linear scan by articleId. A match is replaced in place and keeps
    /// its position, even when toFront is true. Example: with list [5, 3], AddArticle with id 3
    /// gives [5, 3 (new)], and AddArticle with id 7 gives [7, 5, 3].
    /// </summary>
    private void SetArticle(GameFeedArticle article, bool toFront)
    {
        int index = ArticleList.FindIndex(a => a.articleId == article.articleId);
        if (index >= 0)
            ArticleList[index] = article;
        else if (toFront)
            ArticleList.Insert(0, article);
        else
            ArticleList.Add(article);
    }

    public void SetByComment(List<RsDBArticleComment> comments)
    {
        if (comments == null)
            return;

        // Comments are added with no duplicate check, so receiving the same page twice lists its
        // comments twice.
        foreach (RsDBArticleComment dbComment in comments)
        {
            ArticleComment comment = new ArticleComment();
            comment.commenterId = dbComment.commenterId;
            comment.content = dbComment.content;
            comment.modDate = RsUtil.DateTimeToUnixTimeStamp(dbComment.modDate);
            comment.loveCount = dbComment.loveCount;
            CommentList.Add(comment);
        }
    }
}
