/*
 * Backs the game options window: each swipe toggle handler writes one field of the local
 * GameOption record and applies it at once, such as stopping effects or background music or
 * showing titles. init copies the stored values back into the toggles on awake and on every show,
 * with isInitMode set so the push handlers ignore that copy. Push toggles take two paths: under
 * the Valrinor network kind a coroutine asks the SDK first and stores the value only on success,
 * while other kinds store it directly. The window also fills account and version labels and routes
 * notice, coupon, support, logout and deactivation buttons to platform calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;

public class RsUIWindowGameOption : RsUIWindow
{
	public RsUISwipeToggle	Toggle_Sound_FX;
	public RsUISwipeToggle	Toggle_Sound_BGM;
	public RsUISwipeToggle	Toggle_Push;
	public RsUISwipeToggle	Toggle_Push_Night;
	public RsUISwipeToggle	Toggle_ShowTitle;
	public  UILabel			Text_UserID;		
	public  UILabel			Text_CurrentVersion;
	public  UILabel			Text_LatestVersion;
	public RsUIChildWidgetAlign Group_Btn_Align;
	public GameObject Btn_Coupon;
	public UILabel Text_Kakao;
	public RsUISubState SubState;

	/// <summary>
	/// Set while a Valrinor player-push request is in flight, so that the toggle writes made by the
	/// result callback do not start a second request.
	/// </summary>
	bool	ignorePushAlarmForValrinor;

	#region Toggle Events
	/// <summary>
	/// Stores the new state; turning effects off also stops effect sounds already playing, while
	/// turning them on plays nothing by itself.
	/// </summary>
	public void SetSoundFX( RsUISwipeToggle toggle )
	{

		RsGlobalLocalDBMgr.Get.GameOption.Sound_FX_ON = toggle.value;

		if( !toggle.value )
			RsSoundMgr.Get.StopFXSounds();
	}


	/// <summary>
	/// Unlike effects, background music reacts both ways: off stops it and on calls Play right
	/// away.
	/// </summary>
	public void SetSoundBGM( RsUISwipeToggle toggle )
	{
		RsGlobalLocalDBMgr.Get.GameOption.Sound_BGM_ON = toggle.value;
        
		if( !toggle.value )
			RsBGMPlay.Get.StopBGM();
		else
			RsBGMPlay.Get.Play();
	}

    /// <summary>
    /// 푸시 토글(토글 값 자체는 자동으로 변경됨, DB의 저장용도로만 쓸 것)
    /// </summary>
    bool isInitMode = false;
    /// <summary>
    /// Only acts when the toggle differs from the stored value. Under Valrinor the stored value
    /// changes only after the SDK confirms; otherwise it is stored at once and local notifications
    /// are rescheduled.
    /// </summary>
    public void SetPushAlarm(RsUISwipeToggle toggle)
    {
        // Any call made while init is copying stored values into the toggles returns here, so
        // nothing is stored or requested during that copy.
        if (isInitMode) return;

        // Comparing with the stored value makes events that carry an unchanged value do nothing,
        // e.g. stored true and toggle true.
        if(RsGlobalLocalDBMgr.Get.GameOption.Push_Alarm_ON != toggle.value)
        {
            if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            {
                // While a request is in flight, further changes start no second request, and the
                // stored value stays as it was until the SDK replies.
                if (!ignorePushAlarmForValrinor)
                    RsTask.StartCoroutine(_SetPushAlarm(toggle.value));
            }
            else
            {
                // Non-Valrinor kinds store the value immediately and then have
                // RsLocalNotificationMgr re-apply the push settings.
                RsGlobalLocalDBMgr.Get.GameOption.Push_Alarm_ON = toggle.value;
                RsLocalNotificationMgr.Get.SetPushAlarm();
            }
        }
    }

    /// <summary>
    /// Shows the packet wait window and sets the ignore flag, waits for the end of the frame plus
    /// half a second, then calls the SDK and polls once per frame until its callback has run. The
    /// wait window and the flag are cleared only after that callback.
    /// </summary>
    private IEnumerator _SetPushAlarm(bool enablePush)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.NZPush.EnablePush.PushOptionPlayer.Start [ enablePush = {0} ]", enablePush);

        ignorePushAlarmForValrinor = true;
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.5f);

        // Captured by the callback lambda and polled below; this is how the coroutine learns that
        // the asynchronous reply has arrived.
        bool recvValrinor = false;
        Valrinor.SDK.NZPush.EnablePush(Valrinor.SDK.NZPush.PushOptionPlayer, enablePush, result => {

            RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.NZPush.EnablePush.PushOptionPlayer.End [ isSuccess = {0} ]", result.isSuccess);
            if (result.isSuccess)
            {
                RsGlobalLocalDBMgr.Get.GameOption.Push_Alarm_ON = enablePush;
                // Writing Toggle_Push.value can fire SetPushAlarm again. The stored value already
                // matches and ignorePushAlarmForValrinor is still set, so no new request starts.
                Toggle_Push.value = RsGlobalLocalDBMgr.Get.GameOption.Push_Alarm_ON;
            }
            else
            {
                // On failure the stored value was not touched, so the toggle is put back to it and
                // the UI again matches what is saved.
                Toggle_Push.value = RsGlobalLocalDBMgr.Get.GameOption.Push_Alarm_ON;
            }

            // Runs on success and on failure alike.
            RsLocalNotificationMgr.Get.SetPushAlarm();

            recvValrinor = true;
        });

        while (!recvValrinor)
        {
            yield return null;
        }

            // Cleared only after the callback has rewritten Toggle_Push, so change events from
            // that write cannot start another request.
            ignorePushAlarmForValrinor = false;

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// Same pattern as SetPushAlarm for the night push option, but with no in-flight guard, and on
    /// non-Valrinor kinds local notifications are not re-applied.
    /// </summary>
    public void SetNightPushAlarm(RsUISwipeToggle toggle)
    {
        if (isInitMode) return;

        if (RsGlobalLocalDBMgr.Get.GameOption.Push_Night_ON != toggle.value)
        {
            if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            {
                RsTask.StartCoroutine(_SetNightPushAlarm(toggle.value));
            }
            else
            {
                RsGlobalLocalDBMgr.Get.GameOption.Push_Night_ON = toggle.value;
            }
        }
    }

    private IEnumerator _SetNightPushAlarm(bool enablePush)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.NZPush.EnablePush.PushOptionNight.Start [ enablePush = {0} ]", enablePush);

        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.5f);

        bool recvValrinor = false;
        Valrinor.SDK.NZPush.EnablePush(Valrinor.SDK.NZPush.PushOptionNight, enablePush, result => {

            RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.NZPush.EnablePush.PushOptionNight.End [ isSuccess = {0} ]", result.isSuccess);
            if (result.isSuccess)
            {
                RsGlobalLocalDBMgr.Get.GameOption.Push_Night_ON = enablePush;
                // Writing the toggle can re-enter SetNightPushAlarm, but the stored value was set
                // just above, so the comparison there finds no change.
                Toggle_Push_Night.value = enablePush;
            }
            else
            {
                Toggle_Push_Night.value = RsGlobalLocalDBMgr.Get.GameOption.Push_Night_ON;
            }

            recvValrinor = true;
        });

        while (!recvValrinor)
        {
            yield return null;
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }


	/// <summary>
	/// Stores the flag, then applies the stored value to all titles through RsObjectHandler.
	/// </summary>
	public void SetShowTitle( RsUISwipeToggle toggle )
	{
		RsGlobalLocalDBMgr.Get.GameOption.Title_Show = toggle.value;
		RsObjectHandler.SetActiveTitleAll( RsGlobalLocalDBMgr.Get.GameOption.Title_Show );
	}
	#endregion
	 
	protected override void OnAwakeUI()
	{
		init();
	}



	/// <summary>
	/// Copies stored values into the toggles and runs each toggle's onChange explicitly only for
	/// options stored as off; options stored as on get no explicit call. The coupon button follows
	/// the server constant, and the button row is re-aligned because its visible set may change.
	/// </summary>
	void init()
	{
	    // Stays set for the whole copy, so SetPushAlarm and SetNightPushAlarm return early on the
	    // onChange calls below.
	    isInitMode = true;
		CDGameOption gameOption = RsGlobalLocalDBMgr.Get.GameOption;
		Toggle_Sound_FX.value				= gameOption.Sound_FX_ON;
		if( !gameOption.Sound_FX_ON )
			EventDelegate.Execute( Toggle_Sound_FX.onChange );

		Toggle_Sound_BGM.value				= gameOption.Sound_BGM_ON;
		if( !gameOption.Sound_BGM_ON )
			EventDelegate.Execute( Toggle_Sound_BGM.onChange );
				
		Toggle_Push.value					= gameOption.Push_Alarm_ON;
		if( !gameOption.Push_Alarm_ON )
			EventDelegate.Execute( Toggle_Push.onChange );

        Toggle_Push_Night.value = gameOption.Push_Night_ON;
        if (!gameOption.Push_Night_ON)
            EventDelegate.Execute(Toggle_Push_Night.onChange);

		Toggle_ShowTitle.value 				= gameOption.Title_Show;
		if( !gameOption.Title_Show )
			EventDelegate.Execute( Toggle_ShowTitle.onChange );
		
        if (Btn_Coupon != null)
        {
            Btn_Coupon.SetActive(RsServerConstants.Get.COUPON_BTN_STATUS);

            if (Group_Btn_Align != null)
            {
                Group_Btn_Align.ReAlign();
            }
        }

        if (SubState != null)
        {
            // The Client kind shows the local settings sub state; every other kind, including
            // Valrinor, shows the server one.
            if (RsNetwork.Get.Kind == eRsNetworkKind.Client) SubState.SetState(eRsUISubState.Setting_Local, false);
            else SubState.SetState(eRsUISubState.Setting_Server, false);
        }
        isInitMode = false;
	}
	 	
	/// <summary>
	/// The toggle handlers only assign GameOption fields; within this class this is the only call
	/// that saves them, through SaveOption.
	/// </summary>
	public void SubmitGameOption()
	{
		RsGlobalLocalDBMgr.Get.SaveOption();
	}
	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		// Re-running init on every show makes the toggles reflect the stored values as they are at
		// that moment.
		init();
		SettingLabel();
	}
	public void SettingLabel()
	{
		// Text_Kakao reads logout when IsIdpKakao2 is true and login otherwise; version labels
		// come from the Valrinor SDK only under that network kind, otherwise both read Unknown.
		RsUtil.SetLabelText(Text_UserID, RsPlatformMgr.Get.KakaoUserId.ToString());

        if (RsPlatformMgr.Get.IsIdpKakao2)
        {
            RsUtil.SetLabelText(Text_Kakao, RsString.Get(Ref_GameString.Btn_Kakao_Logout));
        }
        else
        {
            RsUtil.SetLabelText(Text_Kakao, RsString.Get(Ref_GameString.Btn_Kakao_Login));
        }

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            if (Valrinor.SDK.NZApplication.configuration != null)
            {
                RsUtil.SetLabelText(Text_CurrentVersion, string.Format("{0}", Valrinor.SDK.NZApplication.configuration.appVersion));
            }
            else
            {
                RsUtil.SetLabelText(Text_CurrentVersion, string.Format("configuration is null"));

            }
            RsUtil.SetLabelText(Text_LatestVersion, Valrinor.SDK.NZInfodesk.currentInfodesk.appLatestVersion);
        }
        else
        {
            RsUtil.SetLabelText(Text_CurrentVersion, "Unknown");
            RsUtil.SetLabelText(Text_LatestVersion, "Unknown");
        }
	}

    public void OnClickBlockFriends()
    {
    }

	public void OnClickNotice()
	{
		RsPlatformMgr.Get.ShowNoticeView();
	}

	public void OnClickCoupon()
	{
		RsPlatformMgr.Get.ShowCouponPopup ();
	}

	public void OnClickCS()
	{		
		RsPlatformMgr.Get.ShowCSView();
	}
	
	/// <summary>
	/// Under Valrinor, a Kakao-linked account asks before logging out, while any other account is sent
	/// to account linking instead. Other network kinds just switch the game status to LogOut.
	/// </summary>
	public void OnClickLogOut()
	{
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            if (RsPlatformMgr.Get.IsIdpKakao2)
            {
                RsString.MsgBox(Ref_MessageBox.Option_Logout_Ask, (msgBox, result) => {
                    if (result == Type_MessageBoxResult.OK)
                    {
                        RsPlatformMgr.Get.DoLogout(false);
                    }
                });
            }
            else
            {
                RsPlatformMgr.Get.DoAccountConnect();
            }
        }
		else
		{
			RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.LogOut;
		}
    }

	/// <summary>
	/// Do_Leave is requested only if the confirmation box returns OK; any other result does
	/// nothing.
	/// </summary>
	public void OnClickSignOut()
		{
		RsString.MsgBox( Ref_MessageBox.Option_Deactivate_Ask, ( msgBox, result ) =>
		                {
                            if (result == Type_MessageBoxResult.OK)
                            {
                                RsRequest.Do_Leave();
                            }
		});
	}
	
}
