/*
 * Runs the options menu for a single timeline article or comment. Open stores the target and binds
 * the delete, report and hide button handlers to its article or comment variant. It then sets the
 * IsShare, IsDelete, IsHide and IsReport flags on the shared CDTimelineSetting context by
 * comparing the author or commenter with RsNetwork.Get.UserID. After that it shows the window and
 * refreshes the bound info. Each handler asks for confirmation through a message box, and only an
 * Ok answer sends a timeline request through RsTask. Open has to run before any button click,
 * because the handler delegates are assigned only there.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using UnityEngine;

[ContextLink(typeof(CDTimelineSetting))]
public class RsUIWindowTimelineSetting : RsUIWindow
{
    /// <summary>
    /// The OnClick methods call these delegates. They hold whichever variant the most recent Open
    /// assigned.
    /// </summary>
    _OnButtonDelete onButtonDelete;
    _OnButtonShare onButtonShare;
    _OnButtonReport onButtonReport;
    _OnButtonHide onButtonHide;

    public delegate void _OnButtonDelete();
    public delegate void _OnButtonShare();
    public delegate void _OnButtonReport();
    public delegate void _OnButtonHide();

    /// <summary>
    /// After an Open, at most one of these two fields is set, because each Open clears the other.
    /// The message-box callbacks read them when the user answers, not when the box opens.
    /// </summary>
    Article mArticle;
    Comment mComment;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        SetContext(CDTimelineSetting.Get);
    }

    public string GetArticleId
    {
        get { return mArticle.articleId; }
    }

    public int GetCommentNo
    {
        get { return mComment.commentNo; }
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        mArticle = null;
    }

    /// <summary>
    /// The flags follow three rules. Delete is on only for your own article that is not an admin
    /// post. Hide is on only for someone else's article, admin posts included. Report is on only
    /// for someone else's article that is not an admin post. For example, your own article gets
    /// delete only, and someone else's admin image gets hide only.
    /// </summary>
    public void Open(Article article, eRsWindowType WinType)
    {
        onButtonDelete = ArticleDelete;
        onButtonShare = ArticleShare;
        onButtonReport = ArticleReport;
        onButtonHide = ArticleHide;

        mArticle = article;
        mComment = null;

        // A null article returns after the handlers are rebound but before the flags are set and
        // the window is shown.
        if (mArticle == null)
            return;


        CDTimelineSetting.Get.IsShare = false;

        if (article.authorId == RsNetwork.Get.UserID && article.type != Article.Type.ADMIN_IMAGE && article.type != Article.Type.ADMIN_TEXT)
        {
            CDTimelineSetting.Get.IsDelete = true;
        }
        else
        {
            CDTimelineSetting.Get.IsDelete = false;
        }

        if (article.authorId != RsNetwork.Get.UserID)
        {
            CDTimelineSetting.Get.IsHide = true;
        }
        else
        {
            CDTimelineSetting.Get.IsHide = false;
        }

        if (article.authorId != RsNetwork.Get.UserID && article.type != Article.Type.ADMIN_IMAGE && article.type != Article.Type.ADMIN_TEXT)
        {
            CDTimelineSetting.Get.IsReport = true;
        }
        else
        {
            CDTimelineSetting.Get.IsReport = false;
        }

        // The flags are set before ShowWindow and EventExecuteUpdateInfo so that the refreshed
        // view shows the right buttons.
        ShowWindow();

        EventExecuteUpdateInfo();
    }

    public void Open(Comment comment)
    {
        onButtonDelete = CommentDelete;
        onButtonReport = CommentReport;
        onButtonHide = CommentHide;

        mComment = comment;
        mArticle = null;

        if (mComment == null)
            return;


        CDTimelineSetting.Get.IsShare = false;

        // Comments have no admin exception. Your own comment allows delete only, and anyone else's
        // allows hide and report.
        if (comment.commenterId == RsNetwork.Get.UserID)
        {
            CDTimelineSetting.Get.IsDelete = true;
        }
        else
        {
            CDTimelineSetting.Get.IsDelete = false;
        }

        if (comment.commenterId != RsNetwork.Get.UserID)
        {
            CDTimelineSetting.Get.IsHide = true;
        }
        else
        {
            CDTimelineSetting.Get.IsHide = false;
        }

        if (comment.commenterId != RsNetwork.Get.UserID)
        {
            CDTimelineSetting.Get.IsReport = true;
        }
        else
        {
            CDTimelineSetting.Get.IsReport = false;
        }

        ShowWindow();

        EventExecuteUpdateInfo();
    }

    public void OnClickDelete()
    {
        onButtonDelete();
    }

    /// <summary>
    /// Share closes the window without calling onButtonShare.
    /// </summary>
    public void OnClickShare()
    {
        CloseWindow();
    }

    public void OnClickHide()
    {
        onButtonHide();
    }

    public void OnClickReport()
    {
        onButtonReport();
    }

    public void CommentDelete()
    {
        // The comment requests take the whole Comment object, while the article requests take only
        // articleId.
        RsString.MsgBox(
            Ref_MessageBox.Timeline_Delete_Ask, (msgBox, result) =>
            {
                if (result == Type_MessageBoxResult.Ok)
                {
                    if (mComment != null)
                        RsTask.Get.Request(RsRequest._Timeline_DeleteComment(mComment));
                }
                else if (result == Type_MessageBoxResult.Cancel)
                {

                }
            });
    }

    public void CommentReport()
    {
        RsString.MsgBox(
            Ref_MessageBox.Timeline_Report_Ask, (msgBox, result) =>
            {
                if (result == Type_MessageBoxResult.Ok)
                {
                    RsTask.Get.Request(RsRequest._Timeline_ReportComment(mComment));
                }
                else if (result == Type_MessageBoxResult.Cancel)
                {

                }
            });
    }

    public void CommentHide()
    {
        RsString.MsgBox(
            Ref_MessageBox.Timeline_Hide_Ask, (msgBox, result) =>
            {
                if (result == Type_MessageBoxResult.Ok)
                {
                    RsTask.Get.Request(RsRequest._Timeline_DiscardComment(mComment));
                }
                else if (result == Type_MessageBoxResult.Cancel)
                {

                }
            });
    }

    /// <summary>
    /// The prompt is chosen by commentCount. With zero comments the user sees the plain delete
    /// question, and otherwise a question that includes the replies. Ok sends the same
    /// RemoveArticle request in both cases.
    /// </summary>
    public void ArticleDelete()
    {
        if (mArticle.commentCount == 0)
        {
            RsString.MsgBox(
            Ref_MessageBox.Timeline_Delete_Ask, (msgBox, result) =>
            {
                if (result == Type_MessageBoxResult.Ok)
                {
                    if (mArticle != null)
                        RsTask.Get.Request(RsRequest._Timeline_RemoveArticle(mArticle.articleId));
                }
                else if (result == Type_MessageBoxResult.Cancel)
                {

                }
            });
        }
        else
        {
            RsString.MsgBox(
                                Ref_MessageBox.Timeline_Delete_Include_Reply_Ask, (msgBox, result) =>
                                {
                                    if (result == Type_MessageBoxResult.Ok)
                                    {
                                        RsTask.Get.Request(RsRequest._Timeline_RemoveArticle(mArticle.articleId));
                                    }
                                    else if (result == Type_MessageBoxResult.Cancel)
                                    {

                                    }
                                });
        }
    }

    public void ArticleShare()
    {

    }

    public void ArticleReport()
    {
        RsString.MsgBox(
            Ref_MessageBox.Timeline_Report_Ask, (msgBox, result) =>
            {
                if (result == Type_MessageBoxResult.Ok)
                {
                    RsTask.Get.Request(RsRequest._Timeline_ReportArticle(mArticle.articleId, "1"));
                }
                else if (result == Type_MessageBoxResult.Cancel)
                {

                }
            });
    }

    public void ArticleHide()
    {
        RsString.MsgBox(
            Ref_MessageBox.Timeline_Hide_Ask, (msgBox, result) =>
            {
                if (result == Type_MessageBoxResult.Ok)
                {
                    RsTask.Get.Request(RsRequest._Timeline_DiscardArticle(mArticle.articleId));
                }
                else if (result == Type_MessageBoxResult.Cancel)
                {

                }
            });
    }

    /// <summary>
    /// This marks the article with the REPORT preference and pushes it to the main timeline window.
    /// It also turns off the report flag, then offers to hide the article as well.
    /// </summary>
    public void ArticleHideAsk()
    {
        mArticle.preferenceType = ReadingHistory.PreferenceType.REPORT;
        RsUIMode.WindowTimelineMain.UpdateArticle(mArticle);

        CDTimelineSetting.Get.IsReport = false;

        RsString.MsgBox(
            Ref_MessageBox.Timeline_Hide_After_Report_Ask, (msgBox, result) =>
            {
                if (result == Type_MessageBoxResult.Ok)
                {
                    RsTask.Get.Request(RsRequest._Timeline_DiscardArticle(mArticle.articleId));
                }
                else if (result == Type_MessageBoxResult.Cancel)
                {

                }
            });
    }

    /// <summary>
    /// Like ArticleHideAsk, but the REPORT preference is set only on the local Comment, and no
    /// other window is updated.
    /// </summary>
    public void CommentHideAsk()
    {
        CDTimelineSetting.Get.IsReport = false;
        mComment.preferenceType = ReadingHistory.PreferenceType.REPORT;

        RsString.MsgBox(
            Ref_MessageBox.Timeline_Hide_After_Report_Ask, (msgBox, result) =>
            {
                if (result == Type_MessageBoxResult.Ok)
                {
                    RsTask.Get.Request(RsRequest._Timeline_DiscardComment(mComment));
                }
                else if (result == Type_MessageBoxResult.Cancel)
                {

                }
            });
    }
}
