/*
 * Settings popup for one guest book entry. Init stores the entry and its setting type, shows or
 * hides the report and delete buttons, and opens the window if it is not already shown. Each
 * button asks for confirmation in a message box and, on Yes, sends a report or remove request. The
 * OnRes methods handle the responses: they show a confirmation, then remove the entry or reply
 * from the guest book main window, and close this window only when that removal returns true. Init
 * must run before any handler, since every handler reads currentDrawData.guestBookId.
 */
using UnityEngine;

using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

public class RsUIWindowGuestBookSetting : RsUIWindow
{
	public RsUIButton Button_Report;
	public RsUIButton Button_Delete;
	public RsUIChildWidgetAlign align;

	private GuestBook currentDrawData;
	GuestBookSettingType settingType;

	bool isShowActivity = false;

	/// <summary>
	/// isOpenByActivity decides what OnResDelete does: it refreshes the activity window, or it
	/// removes the item from the main window layout.
	/// </summary>
	public void Init( GuestBook data, GuestBookSettingType type, bool showReport, bool showDelete, bool isOpenByActivity = false )
	{
		currentDrawData = data;
		settingType = type;
		Button_Report.gameObject.SetActive( showReport );
		Button_Delete.gameObject.SetActive( showDelete );
		isShowActivity = isOpenByActivity;

		if ( !IsShowState ) 
		{
			ShowWindow();
		}
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		// Realigns the child widgets once the window is shown, after Init has set which buttons
		// are active.
		if ( align != null )
			align.ReAlign();
	}

	public void OnClick_Report()
	{
		RsString.MsgBox( Ref_MessageBox.Guestbook_Report_Ask, ( msgBox, result ) => {

			if ( result == Type_MessageBoxResult.Yes )
			{
				RsTask.Get.Request( RsRequest.ReportGuestBook( currentDrawData.guestBookId ), 100 );
			}
		});
	}

	public void OnResReport()
	{
		// A report response is handled exactly like a discard.
		OnResDiscard();
	}

	public void OnResDiscard()
	{
		RsString.MsgBox( Ref_MessageBox.Guestbook_Hide_Confirm );

		// If RemoveLayoutItem returns false, the window stays open and currentDrawData is kept.
		if ( RsUIMode.WindowGuestBookMain.RemoveLayoutItem( currentDrawData.guestBookId, currentDrawData.type ) )
		{
			currentDrawData = null;
			CloseWindow();
		}
	}

	public void OnClick_Delete()
	{
		Ref_MessageBox msgBoxRef = Ref_MessageBox.Guestbook_Delete_Ask;
		// The prompt depends on the setting type: an entry with replies warns that they go too, a
		// reply uses its own prompt, and other types use the plain delete prompt.
		if ( settingType == GuestBookSettingType.Normal_With_Comment )
		{
			msgBoxRef = Ref_MessageBox.Guestbook_Delete_Include_Reply_Ask;
		}
		else if ( settingType == GuestBookSettingType.Comment )
		{
			msgBoxRef = Ref_MessageBox.Guestbook_Delete_Reply_Ask;
		}

		RsString.MsgBox( msgBoxRef, ( msgBox, result ) => {

			if ( result == Type_MessageBoxResult.Yes )
			{
				// The Comment type removes only a reply through the comment endpoint; every other
				// type removes the whole entry.
				if ( settingType == GuestBookSettingType.Comment )
				{
					RsTask.Get.Request( RsRequest.GetGuestBook_Comment_Remove( currentDrawData.guestBookId ), 100 );
				}
				else
				{
					RsTask.Get.Request( RsRequest.GetGuestBook_Remove( currentDrawData.guestBookId ), 100 );
				}
			}
		});
	}

	public void OnResDelete()
	{
		RsString.MsgBox( Ref_MessageBox.Guestbook_Delete_Confirm );
		// When opened from the activity window, that window is set back to its shown state and
		// this one closes without touching the main window layout.
		if ( !isShowActivity )
		{
			if ( RsUIMode.WindowGuestBookMain.RemoveLayoutItem( currentDrawData.guestBookId, currentDrawData.type ) )
			{
				currentDrawData = null;
				CloseWindow();
			}
		}
		else
		{
			RsUIMode.WindowGuestBookActivity.SetSubState( eRsUISubState.Window_Show );
			CloseWindow();
		}
	}

	public void OnResDeleteComment()
	{
		if ( RsUIMode.WindowGuestBookMain.RemoveComment( currentDrawData.guestBookId ) )
		{
			currentDrawData = null;
			CloseWindow();
		}
	}
}
