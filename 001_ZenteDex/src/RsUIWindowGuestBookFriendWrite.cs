/*
 * Runs the window for writing an entry in another user's guest book. InitByFriendId shows the
 * window and stores the target host id on the shared guest book main window. It then resets the
 * form and sets the title through the linked CDGuestBookWrite context. Update and OnChangeInput
 * switch the Send button on or off from the input's contents. OnSubmit checks the block list, and
 * DoSubmit then sends the local user's profile, avatar JSON and message as a write request.
 * OnRegistGuestbookComplete takes the result and, on success, adds the entry to the main window
 * and closes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;

[ContextLink(typeof(CDGuestBookWrite))]
public class RsUIWindowGuestBookFriendWrite : RsUIWindow
{
    public UILabel Label_Title;
    public UIToggle Toggle_Secret;
    public UIInput Input_Message;
    public UILabel Label_TextCount;
    public RsUIButton Button_Send;
    
    private string ownerNickName = string.Empty;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        // Starts from the timeline limit; init replaces it with the guest book maximum whenever a
        // target is chosen through InitByFriendId.
        Input_Message.characterLimit = RsServerConstants.Get.TIMELINE_BODY_TEXT_MAX;

        SetContext(CDGuestBookWrite.Get);
    }

    private void Update()
    {
        // Checked every frame, so the button follows the field's value even when it changes
        // without OnChangeInput running. The isEnabled checks skip reassigning a state that is
        // already set.
        if (string.IsNullOrEmpty(Input_Message.value))
        {
            if (Button_Send.isEnabled)
            {
                Button_Send.isEnabled = false;
            }
        }
        else
        {
            if (Button_Send.isEnabled == false)
            {
                Button_Send.isEnabled = true;
            }
        }
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        EventExecuteUpdateInfo();

        // Resets the counter to the full guest book maximum and empties the field on every show,
        // so a draft from the last opening is not kept.
        CDGuestBookWrite.Get.RemainText = RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX;
        Input_Message.value = string.Empty;
        // OnClose compares the label against this placeholder string to tell whether anything was
        // typed.
        Input_Message.label.text = RsString.Get(Ref_UIString.Dsc_today_message);
        Input_Message.isSelected = true;
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();
    }
    public void InitByFriendId(string friendId = "", string friendName = "")
    {
        // With no friend id and no friend home loaded there is no host to write to, so the window
        // is not shown at all.
        if (friendId == string.Empty && !ObjectManager.instance.isFriendHome)
        {
            return;
        }
        
        if (IsShowWindow == false)
            this.ShowWindow();

        // The host id lives on the main window because OnSubmit and DoSubmit read it from there.
        // An empty id while in a friend's home falls back to the loaded friend's user id.
        if(friendId != string.Empty)
            RsUIMode.WindowGuestBookMain.hostId = friendId;
        else if(ObjectManager.instance.isFriendHome)
            RsUIMode.WindowGuestBookMain.hostId = RsGlobalUserMgr.Get.FriendData.Profile.UserID; 

        init(friendName);
    }

    void init(string friendName = "")
    {
        // Each new target starts as a public entry with an empty label.
        if (Toggle_Secret != null)
            Toggle_Secret.value = false;

        Input_Message.label.text = string.Empty;
        Input_Message.characterLimit = RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX;
        init_Title(friendName);
    }

    void init_Title(string friendName = "")
    {
        // The title is only set for someone else's book. An empty friendName falls back to the
        // nickname of the loaded friend data.
        if (!RsUIMode.WindowGuestBookMain.IsMyGuestBook())
        {
            if (friendName != string.Empty)
                CDGuestBookWrite.Get.TitleText = string.Format(RsString.Get(Ref_UIString.Title_Guestbook_Other), friendName);
            else
                CDGuestBookWrite.Get.TitleText = string.Format(RsString.Get(Ref_UIString.Title_Guestbook_Other), RsGlobalUserMgr.Get.FriendData.Profile.NickName);
        }
    }

    public void OnClose()
    {
        // Uses the label text, not the input value. If the label is empty or still shows the
        // placeholder, the window closes at once; otherwise it closes only when the confirmation
        // box returns OK.
        string inputMessage = this.Input_Message.label.text;

        if (!inputMessage.Equals(RsString.Get(Ref_UIString.Dsc_today_message)) && inputMessage.Length > 0)
        {
            RsString.MsgBox(Ref_MessageBox.Guestbook_Close_Ask, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
            {
                if (result == Type_MessageBoxResult.OK)
                {
                    this.CloseWindow();
                }
            });
        }
        else
        {
            this.CloseWindow();
        }
    }

    public void OnSubmit()
    {
        // A blocked host stops the submit before any request is built. Confirming the message box
        // returns the user to their own room.
        if (CDFriend.Get.IsBlockerValrinorFriend(RsUIMode.WindowGuestBookMain.hostId))
        {
            RsString.MsgBox(Ref_MessageBox.Blocked_User_Visit_Failed, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
            {
                if (result == Type_MessageBoxResult.OK)
                {
                    RsUIMode.WindowFriendRoomTop.OnMyRoom();
                }
            });

            return;
        }

        if (Toggle_Secret.value)
        {
            //secret
            DoSubmit(GuestBook.Type.PRIVATE);
        }
        else
        {
            DoSubmit(GuestBook.Type.GENERAL);
        }
    }

    void DoSubmit(GuestBook.Type type)
    {
        // The summary log is written before the request, so it is recorded even if the write later
        // fails.
        RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.guestBook_writeContentToFriendGuestBook);

        string inputMessage = this.Input_Message.value;

        GuestBookJson jsonData = new GuestBookJson();
        jsonData.userId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
        jsonData.nickName = RsGlobalUserMgr.Get.MyData.Profile.NickName;
        jsonData.profileUrl = RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl;
        jsonData.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
        jsonData.avatarJson = GetAvatarJsonString();
        jsonData.content = inputMessage;

        // hostId and myId come from the main window, which sets myId in InitByMainButton or
        // InitWithHostId.
        RsTask.Get.Request(RsRequest.GetGuestBook_Write(RsUIMode.WindowGuestBookMain.hostId, RsUIMode.WindowGuestBookMain.myId, jsonData, type.ToString(), isFriend: true), 100);
    }

    /// <summary>
    /// On failure the window stays open with the draft intact. On success AddOneGuestBookData
    /// merges and re-sorts the new entry into the main list before this window closes.
    /// </summary>
    public void OnRegistGuestbookComplete(Ref_CmdResult cmdResult, GuestBook guestBook)
    {
        if (cmdResult == Ref_CmdResult.SUCCESS)
        {
            RsString.MsgBox(Ref_MessageBox.Guestbook_Write_Success);
            RsUIMode.WindowGuestBookMain.AddOneGuestBookData(guestBook);
            this.CloseWindow();
        }
        else
        {
            RsString.MsgBox(Ref_MessageBox.Guestbook_Write_Failed);
        }
    }

    public void OnChangeInput(UIInput label)
    {
        // Remaining count is the maximum minus the current length, clamped to zero. For example, a
        // maximum of 200 and 215 typed characters gives -15, which becomes 0.
        CDGuestBookWrite.Get.RemainText = RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX - label.value.Length;
        CDGuestBookWrite.Get.RemainText = Math.Max(0, CDGuestBookWrite.Get.RemainText);

        if (CDGuestBookWrite.Get.RemainText < 0 || CDGuestBookWrite.Get.RemainText > RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX)
        {
            Button_Send.isEnabled = false;
        }
        else if (CDGuestBookWrite.Get.RemainText >= 0 && CDGuestBookWrite.Get.RemainText <= RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX)
        {
            // Spaces are stripped before measuring, so a message made only of spaces leaves Send
            // disabled.
            string input = label.text.Replace(" ", string.Empty);
            if (input.Length < 1)
                Button_Send.isEnabled = false; //비활성화
            else
                Button_Send.isEnabled = true; //활성화
        }

        EventExecuteUpdateInfo();
    }

    string GetAvatarJsonString()
    {
        // Serializes the local user's character avatar to JSON so it can be stored with the entry.
        var avatar = RsGlobalUserMgr.Get.MyData.Char;
        GameFeed_Avatar feedAvatar = avatar.GetGameFeedAvatar();
        return RsNetFunction.ToJson(feedAvatar);
    }
}

/// <summary>
/// Task that opens the write window for the currently loaded friend, passing that friend's user id
/// and nickname, and then waits one end of frame before finishing.
/// </summary>
public class RsTask_OpenFriendGuestbookWrite : RsTask_Base
{
    public RsTask_OpenFriendGuestbookWrite() { }

    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        RsUIMode.WindowGuestBookFriendWrite.InitByFriendId(RsGlobalUserMgr.Get.FriendData.Profile.UserID, RsGlobalUserMgr.Get.FriendData.Profile.NickName);
        yield return new WaitForEndOfFrame();
    }

    public override string DebugString()
    {
        return string.Format("RsTask_OpenFriendGuestbookWrite()");
    }
}
