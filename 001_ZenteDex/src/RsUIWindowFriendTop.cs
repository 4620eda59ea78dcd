/*
 * Top bar for a friend's home that shows the friend's profile photo once the window is shown and,
 * after the open animation, plays the today message. OnTodayMessage shows the open state, then
 * after TodayMsgShowTime seconds (5 by default) swaps to the closed state; calling it again
 * restarts that timer.
 */
using System.Collections;
using ZenteDex;
using ZenteDex.GameContext;
using UnityEngine;

[ContextLinkAttribute(typeof(ZenteDex.GameContext.CDVisitInfo))]
public class RsUIWindowFriendTop : RsUIWindow
{
    [HideInInspector] public RsUITweenAnimPlayer OpenTodayMsg;
    [HideInInspector] public RsUITweenAnimPlayer CloseTodayMsg;

    public RsUIUrlImageLoader PhotoImageLoader;

    public float TodayMsgShowTime = 5f;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        SetContext(CDVisitInfo.Get);
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        RsUtil.SetProfileImage(RsGlobalUserMgr.Get.FriendData.Profile.MainProfileUrl, PhotoImageLoader, null);
    }

    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();
        OnTodayMessage();
    }

    public void OnTodayMessage()
    {
        StopAllCoroutines();
        // Open state on and closed state off before the timer starts, so the message always starts
        // visible.
        OpenTodayMsg.SelfEnable();
        CloseTodayMsg.SelfDisable();
        StartCoroutine(CloseTodayMessage());
    }

    /// <summary>
    /// Waits the configured time, then switches the message from open to closed.
    /// </summary>
    IEnumerator CloseTodayMessage()
    {
        yield return new WaitForSeconds(TodayMsgShowTime);
        OpenTodayMsg.SelfDisable();
        CloseTodayMsg.SelfEnable();
        yield return null;
    }

    public void OnClickProfile()
    {
        RsTask.Get.Request(RsRequest._GetUserProfile(RsGlobalUserMgr.Get.FriendData.Profile.UserID, RsGlobalUserMgr.Get.FriendData.Profile.NickName));
    }
}
