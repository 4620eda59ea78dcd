/*
 * Compose window for guest book posts and replies, bound to the CDGuestBookWrite context, whose
 * RemainText drives the character counter. InitMine opens it for a post, and InitComment switches
 * it to reply mode for a given entry id; OnHideAfter clears that mode. OnSubmit sends the text as
 * a notice post, a general post or a reply. Each request carries a GuestBookJson built from the
 * local user's profile and avatar. OnRegistGuestbookComplete handles a post result by adding the
 * entry to the main guest book window, and OnChangeInput keeps the counter and the send button in
 * step with the typed text.
 */
using UnityEngine;
using System;

using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

[ContextLink( typeof(ZenteDex.GameContext.CDGuestBookWrite) )]
public class RsUIWindowGuestBookWrite : RsUIWindow
{
	public UILabel Label_Title;
	public UIToggle Toggle_Notice;
	public UIInput Input_Message;
	public UILabel Label_TextCount;
	public RsUIButton Button_Send;

	public bool isComment;

	string ownerNickName = string.Empty;
	string CommentTarget_GBId = string.Empty;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

		// The input limit and the remaining count both start at the server-defined maximum body
		// length.
		Input_Message.characterLimit = RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX;
		CDGuestBookWrite.Get.RemainText = RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX;

		SetContext( CDGuestBookWrite.Get );
	}

	void Update()
	{
	}

	protected override void OnShowBefore()
	{
		base.OnShowBefore();
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		EventExecuteUpdateInfo();
		CDGuestBookWrite.Get.RemainText = RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX;

		// Each show clears the value and puts the placeholder string in the label; OnClose
		// compares against that same string to tell an untouched input from typed text.
		Input_Message.value = string.Empty;
		Input_Message.label.text = RsString.Get( Ref_UIString.Dsc_today_message );
		Input_Message.selected = true;
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		// Leaves reply mode, so the next opening is a normal post unless InitComment is called
		// again.
		isComment = false;
		CommentTarget_GBId = string.Empty;
	}

	public void InitMine()
	{
		if ( !IsShowWindow )
			ShowWindow();

		init( string.Empty );
		isComment = false;
	}

	/// <summary>
	/// InitComment itself does not open the window or call init; it only hides the notice toggle
	/// and sets the reply title.
	/// </summary>
	public void InitComment( string id )
	{
		isComment = true;
		CommentTarget_GBId = id;
		Toggle_Notice.gameObject.SetActive( false );
		Label_Title.text = RsString.Get( Ref_UIString.Title_Guestbook_Reply );
	}

	private void init( string friendName = "" )
	{
		if ( Toggle_Notice != null )
		{
			Toggle_Notice.gameObject.SetActive( true );
			Toggle_Notice.value = false;
		}
		Label_Title.text = RsString.Get( Ref_UIString.Title_Guestbook_Me );
		Input_Message.label.text = string.Empty;
		Input_Message.characterLimit = RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX;
	}

	public void OnClose()
	{
		string text = Input_Message.value;

		// Confirmation is asked only when the input holds text other than the placeholder; empty
		// input closes at once.
		if ( ( !text.Equals( RsString.Get( Ref_UIString.Dsc_today_message ) ) ) && text.Length > 0 )
		{
			RsString.MsgBox( Ref_MessageBox.Guestbook_Close_Ask, ( msgBox, result ) => {
				if ( result == Type_MessageBoxResult.Yes )
				{
					CloseWindow();
				}
			} );
		}
		else
			CloseWindow();
	}

	public void OnSubmit()
	{
		if ( !isComment )
		{
			// For a notice, an existing notice is removed first, and the new one is submitted only
			// if RemoveNotice returns true.
			if ( Toggle_Notice.value )
			{
				Ref_MessageBox msgRef = Ref_MessageBox.Guestbook_Notice_Ask;
				if ( RsUIMode.WindowGuestBookMain.hasNotice )
				{
					msgRef = Ref_MessageBox.Guestbook_Notice_Change_Ask;
				}
				else
				{
					msgRef = Ref_MessageBox.Guestbook_Notice_Ask;
				}
				RsString.MsgBox( msgRef, ( msgBox, result ) => {

					if ( result == Type_MessageBoxResult.Yes )
					{
						if ( RsUIMode.WindowGuestBookMain.hasNotice )
						{
							if ( RsUIMode.WindowGuestBookMain.RemoveNotice() )
							{
								DoSubmit( GuestBook.Type.NOTICE );
							}
						}
						else
						{
							DoSubmit( GuestBook.Type.NOTICE );
						}
					}
				} );
			}
			else
			{
				DoSubmit( GuestBook.Type.GENERAL );
			}
		}
		else
		{
			OnSubmitComment();
		}
	}

	private void DoSubmit( GuestBook.Type type )
	{
		// 로그전송_ 방명록 글을 작성했다.
		RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.guestBook_writeContentToMyGuestBook );

		string msgText = Input_Message.value;
		// Empty text stops here, after the summary log has already been written.
		if ( string.IsNullOrEmpty( msgText ) )
			return;

		GuestBookJson json = new GuestBookJson();
		json.userId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
		json.nickName = RsGlobalUserMgr.Get.MyData.Profile.NickName;
		json.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
		json.profileUrl = RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl;
		json.avatarJson = GetAvatarJsonString();
		json.content = msgText;

		// Uses the host and viewer ids held by the main guest book window; the type goes as its
		// enum name, e.g. GuestBook.Type.NOTICE becomes "NOTICE".
		RsTask.Get.Request( RsRequest.GetGuestBook_Write( RsUIMode.WindowGuestBookMain.hostId, RsUIMode.WindowGuestBookMain.myId, json, type.ToString() ), 100 );
	}

	public void OnRegistGuestbookComplete( Ref_CmdResult cmdResult, GuestBook guestBook )
	{
		if ( cmdResult == Ref_CmdResult.SUCCESS )
		{
			RsString.MsgBox( Ref_MessageBox.Guestbook_Write_Success );

			// A missing nickname or a zero level in the returned entry is filled from the local
			// profile before the entry is added to the main window.
			if ( guestBook.nickname == null )
			{
				guestBook.nickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
			}
			if ( guestBook.level == 0 )
			{
				guestBook.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
			}

			RsUIMode.WindowGuestBookMain.AddOneGuestBookData( guestBook );
			CloseWindow();
		}
		else
		{
			RsString.MsgBox( Ref_MessageBox.Guestbook_Write_Failed );
		}
	}

	public void OnSubmitComment()
	{
		// 로그전송_ 방명록 글에 대한 답글을 작성했다.
		RsPlatformMgr.Get.Write_SummaryLog( RsPlatformMgr.eSummaryLog.guestBook_writeCommentToMyGuestBook );

		string msgText = Input_Message.value;
		// A reply needs the target entry id set by InitComment and non-empty text.
		if ( string.IsNullOrEmpty( CommentTarget_GBId ) || string.IsNullOrEmpty( msgText ) )
			return;

		GuestBookJson json = new GuestBookJson();
		json.userId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
		json.nickName = RsGlobalUserMgr.Get.MyData.Profile.NickName;
		json.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
		json.profileUrl = RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl;
		json.avatarJson = GetAvatarJsonString();
		json.content = msgText;

		// Replies are sent only on the Valrinor network kind; on others the call does nothing after
		// logging.
		if ( RsNetwork.Get.Kind == eRsNetworkKind.Valrinor )
		{
			// The request is sent only on the Valrinor network kind.
			RsTask.Get.Request( RsRequest.GetGuestBook_Comment_Write( CommentTarget_GBId, json ), 100 );
		}
	}

	public void OnChangeInput( UIInput label )
	{
		// Example: with a maximum of 200 and 250 characters, 200 - 250 = -50, which Math.Max
		// clamps to 0; with 50 characters it is 150.
		CDGuestBookWrite.Get.RemainText = (RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX - label.value.Length);
		CDGuestBookWrite.Get.RemainText = Math.Max( 0, CDGuestBookWrite.Get.RemainText );
		if ( CDGuestBookWrite.Get.RemainText < 0 || CDGuestBookWrite.Get.RemainText > RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX )
		{
			Button_Send.isEnabled = false;
		}
		else if ( CDGuestBookWrite.Get.RemainText >= 0 && CDGuestBookWrite.Get.RemainText <= RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX )
		{
			// Send is enabled only when the text has at least one non-space character, so input of
			// "   " becomes empty and disables the button.
			string text = label.text.Replace( " ", string.Empty );
			if ( text.Length < 1 )
			{
				Button_Send.isEnabled = false;
			}
			else
			{
				Button_Send.isEnabled = true;
			}
		}

		EventExecuteUpdateInfo();
	}

	/// <summary>
	/// Serializes the local character's game-feed avatar to JSON for the avatarJson field.
	/// </summary>
	private string GetAvatarJsonString()
	{
		CDChar char_UI = RsGlobalUserMgr.Get.MyData.Char;
		GameFeed_Avatar gamefeedinfo = char_UI.GetGameFeedAvatar();
		return RsNetFunction.ToJson( gamefeedinfo, false );
	}
}
