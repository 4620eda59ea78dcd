/*
 * Lets the player type a comment on one timeline article and sends it to the server. Open must run
 * first to store the article id. Each show clears the input, and the send handler fills the
 * request from the current user's profile and level.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

public class RsUIWindowTimelineCommentWrite : RsUIWindow
{
    public UIInput CommentInput = null;
    string articleId;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        // Input length is capped by the server constant for maximum body text.
        CommentInput.characterLimit = RsServerConstants.Get.TIMELINE_BODY_TEXT_MAX;
    }
    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        CommentInput.value = string.Empty;
        CommentInput.label.text = string.Empty;
    }
    public void Open(string CommentArticleId)
    {
        articleId = CommentArticleId;
        ShowWindow();
    }
    public void OnClickCommentWrite()
    {
        WriteComment comment = new WriteComment();
        comment.authorId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
        comment.articleId = articleId;
        comment.content = CommentInput.label.text;
        comment.commenterLevel = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
        comment.commenterNickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
        comment.tagPlayerIds = null;

        RsTask.Get.Request(RsRequest._Timeline_WriteComment(comment));
    }
}
