/*
 * Keeps an in-memory timeline with three stores: articles grouped by author id and then by article
 * id, a comment list for each article id, and for each article id the reader ids that loved it.
 * AddArticle and AddComment fill the stores, and AddComment writes the new comment total into the
 * matching article. SetPreferArticle edits the love lists. GetArticleIds and GetArticles read one
 * group of articles. Before handing each article out, GetArticles stamps it with the asking
 * reader's preference and the current love total taken from the love lists.
 */
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;

public class RsDBTimeline
{
    /// <summary>
    /// The outer key is authorId and the inner key is articleId, so an article id can be stored
    /// only once under each author.
    /// </summary>
    public Dictionary<string, Dictionary<string, RsDBGameFeedArticle>> ArticleDict = new Dictionary<string, Dictionary<string, RsDBGameFeedArticle>>();

    /// <summary>
    /// Keyed by articleId; each list keeps comments in the order they were added.
    /// </summary>
    public Dictionary<string, List<RsDBArticleComment>> CommentDict = new Dictionary<string, List<RsDBArticleComment>>();

    /// <summary>
    /// Keyed by articleId; each list holds the ids of readers who loved the article, kept free of
    /// repeats by SetPreferArticle.
    /// </summary>
    public Dictionary<string, List<string>> ArticleLoveDict = new Dictionary<string, List<string>>();

    public RsDBTimeline()
    {
    }

    public void AddArticle(RsDBGameFeedArticle Article)
    {
        Dictionary<string, RsDBGameFeedArticle> infoDict = null;
        // An author's first article creates the inner dictionary, and later articles go into the
        // existing one. A repeated articleId for the same author makes Dictionary.Add throw
        // ArgumentException.
        if (!ArticleDict.TryGetValue(Article.authorId, out infoDict))
        {
            infoDict = new Dictionary<string, RsDBGameFeedArticle>();
            infoDict.Add(Article.articleId, Article);
            ArticleDict.Add(Article.authorId, infoDict);
        }
        else
        {
            infoDict.Add(Article.articleId, Article);
        }
    }

    public void AddComment(RsDBArticleComment Comment)
    {
        List<RsDBArticleComment> infoList = null;
        if (!CommentDict.TryGetValue(Comment.articleId, out infoList))
        {
            infoList = new List<RsDBArticleComment>();
            infoList.Add(Comment);
            CommentDict.Add(Comment.articleId, infoList);
        }
        else
        {
            infoList.Add(Comment);
        }
        // Runs after the add, so the count written includes the new comment: a third comment
        // writes 3.
        ResetArticleCommentCount(Comment.articleId, infoList.Count);
    }

    /// <summary>
    /// Scans every author group because the article id alone does not say which author owns it, and
    /// stops at the first match. If no stored article has the id, nothing changes.
    /// </summary>
    void ResetArticleCommentCount(string articleId, int Count)
    {
        System.Collections.IDictionaryEnumerator ie = ArticleDict.GetEnumerator();

        while (ie.MoveNext())
        {
            var Dict = (Dictionary<string, RsDBGameFeedArticle>)ie.Value;

            RsDBGameFeedArticle GameFeed = null;
            if (Dict.TryGetValue(articleId, out GameFeed))
            {
                GameFeed.commentCount = Count;
                break;
            }
        }
    }

    /// <summary>
    /// Adds Value to the stored loveCount instead of setting it, so -1 lowers the count by one.
    /// </summary>
    void ResetArticleLoveCount(string articleId, int Value)
    {
        System.Collections.IDictionaryEnumerator ie = ArticleDict.GetEnumerator();

        while (ie.MoveNext())
        {
            var Dict = (Dictionary<string, RsDBGameFeedArticle>)ie.Value;

            RsDBGameFeedArticle GameFeed = null;
            if (Dict.TryGetValue(articleId, out GameFeed))
            {
                GameFeed.loveCount = GameFeed.loveCount + Value;
                break;
            }
        }
    }

    /// <summary>
    /// A true addOrSubtract puts readerId into the article's love list; false takes it out.
    /// </summary>
    public void SetPreferArticle(string articleId, string readerId, bool addOrSubtract)
    {
        List<string> infoList = null;
        // A new list is made only when adding. Removing from an article that has no list falls to
        // the else branch with infoList still null, and the null check there covers that case.
        if (!ArticleLoveDict.TryGetValue(articleId, out infoList) && addOrSubtract)
        {
            infoList = new List<string>();
            infoList.Add(readerId);
            ArticleLoveDict.Add(articleId, infoList);
        }
        else
        {
            if (addOrSubtract == false)
            {
                if (infoList != null)
                    infoList.Remove(readerId);
            }
            else // Add
            {
                // A linear scan keeps duplicates out: a reader who is already present makes the
                // call return with no change.
                for (var i = 0; i < infoList.Count; ++i)
                {
                    var id = infoList[i];
                    if (id == readerId)
                        return;
                }

                infoList.Add(readerId);
            }
        }
    }

    /// <summary>
    /// Returns 0 for an article that nobody has loved.
    /// </summary>
    int GetLoveCount(string articleId)
    {
        List<string> infoList = null;
        if (ArticleLoveDict.TryGetValue(articleId, out infoList))
        {
            return infoList.Count;
        }
        return 0;
    }

    /// <summary>
    /// Returns "LOVE" when the reader is in the article's love list, and "DISCARD" otherwise,
    /// including when the article has no list at all.
    /// </summary>
    string GetPreferenceType(string articleId, string readerId)
    {
        List<string> infoList = null;
        if (ArticleLoveDict.TryGetValue(articleId, out infoList))
        {
            for (var i = 0; i < infoList.Count; ++i)
            {
                var id = infoList[i];
                if (id == readerId)
                    return "LOVE";
            }
        }

        return "DISCARD";
    }

    public List<string> GetArticleIds(string readerId, int offset, int limit)
    {
        Dictionary<string, RsDBGameFeedArticle> DBGameFeedArticle = null;
        // Returns null, not an empty list, when nothing is stored under the id.
        if (!ArticleDict.TryGetValue(readerId, out DBGameFeedArticle))
        {
            return null;
        }

        List<string> retList = new List<string>();

        System.Collections.IDictionaryEnumerator ie = DBGameFeedArticle.GetEnumerator();
        while (ie.MoveNext())
        {
            // The order follows the dictionary's enumeration, not date order.
            retList.Add((string)ie.Key);
        }

        return retList;
    }

    /// <summary>
    /// Ids that are not stored under the given id are skipped, so the result can be shorter than
    /// Ids.
    /// </summary>
    public List<RsDBGameFeedArticle> GetArticles(string readerId, List<string> Ids)
    {
        Dictionary<string, RsDBGameFeedArticle> DBGameFeedArticle = null;
        if (!ArticleDict.TryGetValue(readerId, out DBGameFeedArticle))
        {
            return null;
        }

        List<RsDBGameFeedArticle> retArticle = new List<RsDBGameFeedArticle>();

        for (int i = 0; i < Ids.Count; i++)
        {
            RsDBGameFeedArticle article = null;
            DBGameFeedArticle.TryGetValue(Ids[i], out article);
            if (article == null)
            {
                continue;
            }

            // 히스토리. 각 게시물에 대한 하트를 보낸 정보도 필요함.
            article.preferenceType = GetPreferenceType(article.articleId, readerId);
            // The stored article objects themselves are changed. Their preferenceType stays set
            // for this reader until the next call, and loveCount is overwritten with the size of
            // the love list.
            article.loveCount = GetLoveCount(article.articleId);

            retArticle.Add(article);
        }

        return retArticle;
    }

    public List<RsDBArticleComment> GetComments(string articleId)
    {
        List<RsDBArticleComment> infoList = null;
        // Returns null when the article has no comments.
        CommentDict.TryGetValue(articleId, out infoList);
        return infoList;
    }
}
