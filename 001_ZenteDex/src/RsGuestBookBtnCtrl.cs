/*
 * Guest book button handlers: they log a summary event, then start the guest book UI mode for the
 * player or the visited friend, or open a write window; Awake binds CDGuestBook as the data
 * context.
 */
using UnityEngine;
using Valrinor;
using ZenteDex.GameContext;

[ContextLinkAttribute(typeof(CDGuestBook))]
public class RsGuestBookBtnCtrl : NguiDataContext
{
    void Awake()
    {
        SetContext<CDGuestBook>(CDGuestBook.Get);
    }

    void OnEnable()
    {

    }

    public void OnClickMyGuestBook()
    {
        RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.socialAction_clickGuestBook );

        if (RsUIMode.Begin(eRsUIMode.Guestbook, RsUIMode.eOption.useWindowTask))
            RsUIMode.WindowGuestBookMain.InitByMainButton(); // 이 과정에서 open window 콜백이 돌아옴.
    }

	public void OnClickVisitFriend()
    {
        RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.visitAction_openGuestBook );

		// The host ID is the visited friend's profile ID, and the window is initialized only if
		// the Friend_Guestbook mode started.
		if (RsUIMode.Begin(eRsUIMode.Friend_Guestbook, RsUIMode.eOption.useWindowTask)) {
			string hostId = RsGlobalUserMgr.Get.FriendData.Profile.UserID;
			RsUIMode.WindowGuestBookMain.InitWithHostId(hostId); // 이 과정에서 open window 콜백이 돌아옴.
		}
	}

    public void OnClick_Write_Mine()
    {
        // Writing is blocked while the main window's last sub-state is the reply view, compared by
        // enum name.
        if (RsUIMode.WindowGuestBookMain.SubState.LastSubStateName == eRsUISubState.Guestbook_Reply_Show.ToString())
        {
            return;
        }

        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Guestbook_user_write);
        RsUIMode.WindowGuestBookWrite.InitMine(); // 이 과정에서 open window 콜백이 돌아옴
    }

    public void OnClick_Write_Friend()
    {
        if (RsUIMode.WindowGuestBookMain.SubState.LastSubStateName == eRsUISubState.Guestbook_Reply_Show.ToString())
        {
            return;
        }

        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Guestbook_friend_write);
        RsUIMode.WindowGuestBookFriendWrite.InitByFriendId(string.Empty, string.Empty); // 이 과정에서 open window 콜백이 돌아옴
    }
}
