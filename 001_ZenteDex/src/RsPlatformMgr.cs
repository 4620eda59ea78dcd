/*
 * Connects the game to the NZ platform SDK through one lazily created component that persists
 * across scenes. It starts the platform, then either logs in through an IDP or falls back to a
 * stored local user, and hands control to the game status manager by setting VersionCheck,
 * ReLogin, ReConnect, LogOut or Leave. Most platform calls run in coroutines that show a wait
 * window or input lock, pass a callback that only stores the result in a local, and poll once per
 * frame until that local is non-null. Status gates the later features: CDN and push queries,
 * notice, coupon and CS views, action and summary logs, and promotions run only once it is Start
 * or AuthLogin. Application pause and resume are forwarded to the SDK, and an armed pause of 60
 * seconds or more ends in ReConnect.
 */
using ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valrinor.SDK;
using Valrinor.SDK.Kakao;

/// <summary>
/// Get creates the single instance on first use and marks it DontDestroyOnLoad, so the same
/// component keeps the platform state across scene loads.
/// </summary>
public class RsPlatformMgr : MonoBehaviour
{
	/// <summary>
	/// Lifecycle as the shown code sets it: _PlatformStart sets Ready while NZApplication.Start
	/// runs and Start on success, Success_PlatformLogin sets AuthLogin, Failed_AuthResume sets
	/// LogOut, and Retry_PlatformStart resets to None before starting again. Most features check
	/// for Start or AuthLogin before touching platform data.
	/// </summary>
	public enum eStatus
	{
		None,
		Ready,
		Start,
		AuthLogin,
		Failed,
		LogOut
	}

	/// <summary>
	/// Local copy of the signed-in account's IDP. It is refreshed from NZAuth.idpAccount after
	/// login and after each successful resume. Any IDP code other than Kakao2 or Device maps to
	/// None.
	/// </summary>
	public enum eIDPCode
	{
		None,
		Device,
		Kakao2
	}

	/// <summary>
	/// Player-step events for Write_ActionLog. Each value is sent with category playerStep and its
	/// own action string.
	/// </summary>
	public enum eActionLog
	{
		ResourcePath,
		CharacterCreation,
		NicknameSetting,
		TutorialStart
	}

	/// <summary>
	/// Summary counters for Write_SummaryLog. Each name is split at its underscore into category
	/// and action, so socialAction_clickFriendNews counts under category socialAction and action
	/// clickFriendNews. A new entry needs exactly one underscore and must go before Max. The lookup
	/// table is sized by a literal 35, so that literal has to grow with the enum.
	/// </summary>
	public enum eSummaryLog
	{
		socialAction_clickFriendNews,
		socialAction_clickTimeline,
		socialAction_clickGuestBook,
		socialAction_clickFriendList,
		socialAction_clickFriendAddition,
		socialAction_clickRecommandFriend,
		socialAction_clickGmThumbnail,
		socialAction_clickFriendThumbnail,
		visitAction_visitFriendHome,
		visitAction_getHeart,
		visitAction_eatFood,
		visitAction_openGuestBook,
		visitAction_goShopping,
		visitAction_visitAnotherFriendHome,
		visitAction_searchFriendList,
		timeline_write,
		timeline_feelTheSame,
		timeline_writeComment,
		timeline_share,
		guestBook_writeContentToMyGuestBook,
		guestBook_writeCommentToMyGuestBook,
		guestBook_writeContentToFriendGuestBook,
		gameFeed_LEVELUP,
		gameFeed_ZONEOPEN,
		gameFeed_UPGRADE,
		gameFeed_CRAFT,
		gameFeed_DYE,
		gameFeed_REQUEST,
		gameFeed_MARKET,
		gameFeed_ACHIEVEMENT,
		gameFeed_AVATAR,
		gameFeed_FIELD,
		gameFeed_FOOD,
		gameFeed_SHARE,
		gameFeed_FORTUNE,
		Max
	}

	/// <summary>
	/// Category and action halves of one eSummaryLog name, cached in AccumulateKeyInfos so that
	/// each name is split only once.
	/// </summary>
	public class LogKeyInfo
	{
		public string category;

		public string action;
	}

	/// <summary>
	/// Delay in seconds before a platform call on a first attempt.
	/// </summary>
	private const float NormalWaitSeconds = 0.5f;

	/// <summary>
	/// Longer delay in seconds before a platform call that the player chose to retry.
	/// </summary>
	private const float RetryWaitSeconds = 2f;

	/// <summary>
	/// Pause length in seconds from which an armed resume switches the game to ReConnect.
	/// </summary>
	private const double PauseToReConnectSeconds = 60d;

	private const string InviteTemplateId = "462";

	private const string Key_Category = "category";

	private const string Key_Action = "action";

	private const string Key_Label = "label";

	private const string Key_ValueStr = "valuestr";

	/// <summary>
	/// The live instance. OnDestroy and OnApplicationQuit clear it only when they run on this same
	/// object.
	/// </summary>
	private static RsPlatformMgr m_Instance;

	/// <summary>
	/// Turned false on quit, so that Get returns null during teardown instead of building a fresh
	/// GameObject.
	/// </summary>
	private static bool m_IsAllowMake = true;

	public static string TestCurrentId = string.Empty;

	/// <summary>
	/// True while NZAuth.Login runs. OnApplicationPause returns at once during that time, so no
	/// pause or resume is forwarded or timed.
	/// </summary>
	private bool IsIgnoreApplicationPause;

	/// <summary>
	/// Armed at pause time when IsPauseToReConnectCheck is on. _Resume reads it to decide on
	/// ReConnect and clears it on every path.
	/// </summary>
	private bool IsPauseToReConnectCheckMode;

	/// <summary>
	/// Current platform lifecycle step; see eStatus for the order in which it is set.
	/// </summary>
	protected eStatus Status;

	private eIDPCode CurrentIDPCode = eIDPCode.None;

	/// <summary>
	/// Cached Android SDK_INT. The value 0 means it has not been read yet, so the Java lookup runs
	/// only once.
	/// </summary>
	private int API_VERSION;

	/// <summary>
	/// Turned off while platform views (login, notice, promotions) are open, so a pause that begins
	/// under them does not arm reconnect mode. Each of those coroutines turns it back on once the
	/// view returns.
	/// </summary>
	private bool mIsPauseToReConnectCheck = true;

	/// <summary>
	/// Friend the last invite went to. Failed_KaKaoFriends (code -531) and
	/// OnRes_CheckInviteFriendPromotion read it. Each new invite overwrites it; nothing here clears
	/// it.
	/// </summary>
	private NZKakaoFriendInfo SendMessage_nzKakaoFriendInfo;

	/// <summary>
	/// Invitable friends. After filtering, the kept registered friends are prepended to this list,
	/// and the whole list is handed to the friend-add window together with their profiles.
	/// </summary>
	private List<NZKakaoFriendInfo> resultFriendInfo = new List<NZKakaoFriendInfo>();

	/// <summary>
	/// Registered friends from the latest fetch. SetKaKaoFriendInfosProcess nulls this list before
	/// each request.
	/// </summary>
	private List<NZKakaoFriendInfo> resultPlayingFriendInfo = new List<NZKakaoFriendInfo>();

	[NonSerialized]
	public DateTime PauseStartTime = DateTime.UtcNow;

	private Action<Dictionary<string, object>> OnLinePush_Callback;

	/// <summary>
	/// Guards _EndingPromotion against a second run overlapping the first. Success_PlatformLogin
	/// resets it.
	/// </summary>
	public bool IsEndingPromotionCoroutine;

	/// <summary>
	/// Table built on first use by Write_SummaryLog, indexed by the eSummaryLog value.
	/// </summary>
	private LogKeyInfo[] AccumulateKeyInfos;

	/// <summary>
	/// Set true when a platform login succeeds. Logout and account connect check it to decide
	/// whether NZAuth is involved at all.
	/// </summary>
	public bool UseValrinorPlatfrom
	{
		get;
		set;
	}

	/// <summary>
	/// Reports whether an instance exists without creating one, unlike Get.
	/// </summary>
	public static bool IsInstancing
	{
		get
		{
			return (m_Instance == null) ? false : true;
		}
	}

	/// <summary>
	/// On first access, builds the manager on a new named GameObject. Once quitting has begun, it
	/// returns the existing instance or null.
	/// </summary>
	public static RsPlatformMgr Get
	{
		get
		{
			if (m_Instance == null && m_IsAllowMake)
			{
				GameObject gameObject = new GameObject();
				gameObject.name = "RsPlatformMgr";
				m_Instance = gameObject.AddComponent<RsPlatformMgr>();
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// Re-creation is blocked first, so a Get call later in shutdown cannot bring the manager back.
	/// </summary>
	public void OnApplicationQuit()
	{
		m_IsAllowMake = false;
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	/// <summary>
	/// The static is released only when this is the live instance, so destroying a stray copy
	/// leaves the real one reachable.
	/// </summary>
	public void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	public bool IsPauseToReConnectCheck
	{
		get
		{
			return mIsPauseToReConnectCheck;
		}
		set
		{
			mIsPauseToReConnectCheck = value;
		}
	}

	/// <summary>
	/// Shows the logo sub-state and runs a first start, which uses the short delay.
	/// </summary>
	public void DoPlatformStart()
	{
		if (RsUIWindowLoginMain.Get != null)
		{
			RsUIWindowLoginMain.Get.SetSubState(eRsUISubState.Login_Logo);
		}
		StartCoroutine(_PlatformStart(false));
	}

	/// <summary>
	/// Starts the SDK and routes the outcome. If the platform was already signed in, the run goes
	/// straight to Success_PlatformLogin; if it started with no account, the Kakao login sub-state
	/// is shown. Network-type failures offer a retry, and other failures fall back to local login.
	/// Status stays Ready until the callback arrives, and _PlatformLogin waits on that.
	/// </summary>
	private IEnumerator _PlatformStart(bool retry)
	{
		// Clearing the IDP and setting Ready first means a _PlatformLogin started meanwhile waits
		// for this run instead of starting a second one.
		CurrentIDPCode = eIDPCode.None;
		Status = eStatus.Ready;
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow("NZinStart", true);
		RsDebug.LogWarning(eRsDebug.Valrinor, "Platform [ NZApplication.Start ]");
		// Waits for the end of the frame so the wait window is drawn before the SDK call, then 2
		// seconds on a retry or 0.5 otherwise.
		yield return new WaitForEndOfFrame();
		if (retry)
		{
			yield return new WaitForSeconds(2f);
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
		}
		NZResult<bool> startResult = null;
		// The callback only stores the result; the loop below polls it once per frame, so all
		// handling stays on the coroutine.
		NZApplication.Start(delegate(NZResult<bool> result)
		{
			startResult = result;
		});
		while (startResult == null)
		{
			yield return null;
		}
		RsDebug.LogWarning(eRsDebug.Valrinor, "Platform [ NZApplication.Start ] isSuccess = {0}", startResult.isSuccess);
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow("NZinStart", false);
		if (startResult.isSuccess)
		{
			Status = eStatus.Start;
			// Treated as already logged in only when content is true and NZAuth also holds an
			// account; otherwise the player picks a login.
			bool content = startResult.content;
			NZIdpAccount idpAccount = NZAuth.idpAccount;
			if (content && idpAccount != null)
			{
				Success_PlatformLogin();
			}
			else if (RsUIWindowLoginMain.Get != null)
			{
				RsDebug.LogWarning(eRsDebug.Valrinor, "Platform [ NZApplication.Start ] SubState.Login_Kakao");
				RsUIWindowLoginMain.Get.SetSubState(eRsUISubState.Login_Kakao);
			}
		}
		else if (startResult.code == NZResult.NZResultCode.NetworkFailure || startResult.code == NZResult.NZResultCode.ServerTimeout || startResult.code == NZResult.NZResultCode.ServerConnectionFailed)
		{
			// Network failure, server timeout and connection failure count as transient: the
			// player may retry or quit.
			Retry_PlatformStart();
		}
		else if (!DoLocalLogin() && RsNetwork.Get.Kind != eRsNetworkKind.Client)
		{
			// A platform that cannot start here (no platform servers on this desktop) leaves the local login
			// (DoLocalLogin); the failure is shown only when that neither shows the input nor logs in locally.
			Failed_PlatformStart(startResult.code);
		}
	}

	/// <summary>
	/// Empty string when the SDK is not authorized or has no account.
	/// </summary>
	public string IDPAccessToken
	{
		get
		{
			if (NZAuth.isAuthorized)
			{
				NZIdpAccount idpAccount = NZAuth.idpAccount;
				if (idpAccount != null)
				{
					return idpAccount.idpAccessToken;
				}
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// True only after a platform login (AuthLogin), and only while the SDK still reports
	/// authorization with an account.
	/// </summary>
	public bool IsIdpAccountOk
	{
		get
		{
			return (Status == eStatus.AuthLogin && NZAuth.isAuthorized && NZAuth.idpAccount != null) ? true : false;
		}
	}

	/// <summary>
	/// Requires AuthLogin, SDK authorization and a Kakao2 IDP. The Kakao profile getters below
	/// depend on this check.
	/// </summary>
	public bool IsIdpKakao2
	{
		get
		{
			return (Status == eStatus.AuthLogin && NZAuth.isAuthorized && CurrentIDPCode == eIDPCode.Kakao2) ? true : false;
		}
	}

	/// <summary>
	/// Same checks as IsIdpKakao2, but for the Device IDP.
	/// </summary>
	public bool IsIdpDevice
	{
		get
		{
			return (Status == eStatus.AuthLogin && NZAuth.isAuthorized && CurrentIDPCode == eIDPCode.Device) ? true : false;
		}
	}

	/// <summary>
	/// 0 unless logged in through Kakao2, so device users never read the Kakao profile.
	/// </summary>
	public long KakaoServiceUserId
	{
		get
		{
			return (!IsIdpKakao2) ? 0L : NZKakaoUserProfile.userProfile.serviceUserId;
		}
	}

	public long KakaoUserId
	{
		get
		{
			return (!IsIdpKakao2) ? 0L : NZKakaoUserProfile.userProfile.id;
		}
	}

	public string KakaoUUID
	{
		get
		{
			return (!IsIdpKakao2) ? string.Empty : NZKakaoUserProfile.userProfile.uuid;
		}
	}

	/// <summary>
	/// Read from the infodesk app options once the platform has started. Before that, it logs an
	/// error and returns an empty string.
	/// </summary>
	public string CDNAddress1
	{
		get
		{
			if (Status == eStatus.Start || Status == eStatus.AuthLogin)
			{
				return NZInfodesk.currentInfodesk.appOption.Get("cdnAddr1");
			}
			RsDebug.LogError(eRsDebug.Valrinor, "RsPlatformMgr.CDNAddress1 [ Status = {0} ]", Status);
			return string.Empty;
		}
	}

	/// <summary>
	/// Same rule as CDNAddress1, for the cdnAddr2 option.
	/// </summary>
	public string CDNAddress2
	{
		get
		{
			if (Status == eStatus.Start || Status == eStatus.AuthLogin)
			{
				return NZInfodesk.currentInfodesk.appOption.Get("cdnAddr2");
			}
			RsDebug.LogError(eRsDebug.Valrinor, "RsPlatformMgr.CDNAddress2 [ Status = {0} ]", Status);
			return string.Empty;
		}
	}

	/// <summary>
	/// Same rule as CDNAddress1, for the imageServerAddr option.
	/// </summary>
	public string ImageServerAddress
	{
		get
		{
			if (Status == eStatus.Start || Status == eStatus.AuthLogin)
			{
				return NZInfodesk.currentInfodesk.appOption.Get("imageServerAddr");
			}
			RsDebug.LogError(eRsDebug.Valrinor, "RsPlatformMgr.ImageServerAddress [ Status = {0} ]", Status);
			return string.Empty;
		}
	}

	/// <summary>
	/// OK resets Status to None and restarts with the 2-second retry delay; any other button quits.
	/// </summary>
	private void Retry_PlatformStart()
	{
		RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.Retry_PlatformStart");
		RsString.MsgBox(ZenteDex.GameData.Ref_FreeBundleString.NZApplication_Start_Retry, delegate(RsUIMessageBox msgBox, ZenteDex.GameData.Type_MessageBoxResult result)
		{
			if (result == ZenteDex.GameData.Type_MessageBoxResult.OK)
			{
				Status = eStatus.None;
				StartCoroutine(_PlatformStart(true));
			}
			else
			{
				RsUtil.ApplicationQuit();
			}
		});
	}

	/// <summary>
	/// Start failures that are not retried show the code and quit on OK.
	/// </summary>
	private void Failed_PlatformStart(object code)
	{
		RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.Failed_PlatformStart [ code = {0} ]", code);
		RsString.MsgBox(ZenteDex.GameData.Ref_FreeBundleString.NZApplication_Start_Failed, delegate(RsUIMessageBox msgBox, ZenteDex.GameData.Type_MessageBoxResult result)
		{
			if (result == ZenteDex.GameData.Type_MessageBoxResult.OK)
			{
				RsUtil.ApplicationQuit();
			}
		}, code);
	}

	/// <summary>
	/// A login retry keeps Status as it is and reruns _PlatformLogin with the same IDP code and the
	/// retry delay.
	/// </summary>
	private void Retry_AuthLogin(string idpCode)
	{
		RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.Retry_AuthLogin [ idpCode = {0} ]", idpCode);
		RsString.MsgBox(ZenteDex.GameData.Ref_FreeBundleString.NZAuth_Login_Retry, delegate(RsUIMessageBox msgBox, ZenteDex.GameData.Type_MessageBoxResult result)
		{
			if (result == ZenteDex.GameData.Type_MessageBoxResult.OK)
			{
				StartCoroutine(_PlatformLogin(idpCode, true));
			}
			else
			{
				RsUtil.ApplicationQuit();
			}
		});
	}

	/// <summary>
	/// Login failures that cannot be retried show the code and quit on OK.
	/// </summary>
	private void Failed_AuthLogin(object code)
	{
		RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.Failed_AuthLogin [ code = {0} ]", code);
		RsString.MsgBox(ZenteDex.GameData.Ref_FreeBundleString.NZAuth_Login_Failed, delegate(RsUIMessageBox msgBox, ZenteDex.GameData.Type_MessageBoxResult result)
		{
			if (result == ZenteDex.GameData.Type_MessageBoxResult.OK)
			{
				RsUtil.ApplicationQuit();
			}
		}, code);
	}

	/// <summary>
	/// Reached when login reports success but NZAuth has no account; the only way on is to quit.
	/// </summary>
	private void Failed_AuthIdpAccount()
	{
		RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.Failed_AuthIdpAccount");
		RsString.MsgBox(ZenteDex.GameData.Ref_FreeBundleString.NZAuth_Login_IdpAccount_Is_Null, delegate(RsUIMessageBox msgBox, ZenteDex.GameData.Type_MessageBoxResult result)
		{
			if (result == ZenteDex.GameData.Type_MessageBoxResult.OK)
			{
				RsUtil.ApplicationQuit();
			}
		});
	}

	private void Failed_AuthLogout()
	{
	}

	/// <summary>
	/// On OK, marks the platform logged out and sends the game to ReLogin, whatever the code.
	/// </summary>
	private void Failed_AuthResume(int code)
	{
		RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.Failed_AuthResume [ code = {0} ]", code);
		RsString.MsgBox(ZenteDex.GameData.Ref_FreeBundleString.NZAuth_Resume_Failed, delegate(RsUIMessageBox msgBox, ZenteDex.GameData.Type_MessageBoxResult result)
		{
			if (result == ZenteDex.GameData.Type_MessageBoxResult.OK)
			{
				if (code == NZResult.NZResultCode.AuthFailure || code == NZResult.NZResultCode.IdpAuthFailure)
				{
					Status = eStatus.LogOut;
					RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.ReLogin;
				}
				else
				{
					Status = eStatus.LogOut;
					RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.ReLogin;
				}
			}
		}, code);
	}

	/// <summary>
	/// Shows the connect failure with the code text; closing it leaves the game where it was.
	/// </summary>
	private void Failed_AccountConnect(object code)
	{
		RsString.MsgBox(ZenteDex.GameData.Ref_FreeBundleString.NZAuth_Connect_Failed, delegate(RsUIMessageBox msgBox, ZenteDex.GameData.Type_MessageBoxResult result)
		{
		}, code);
	}

	/// <summary>
	/// Shown when the Kakao account is already tied to another player.
	/// </summary>
	private void Failed_AccountConnect_AlreadyUsedIDPAccount()
	{
		RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Guestuser_Kakao_Connect_Failed, delegate(RsUIMessageBox msgBox, ZenteDex.GameData.Type_MessageBoxResult result)
		{
		});
	}

	/// <summary>
	/// Commits a successful login. It records AuthLogin and the IDP, registers the push and
	/// game-server listeners, points the network at the platform with the platform player id, and
	/// moves the game to VersionCheck. Without an idpAccount it shows a quit-only error instead.
	/// </summary>
	private void Success_PlatformLogin()
	{
		// Clears the ending-promotion guard for the new session.
		IsEndingPromotionCoroutine = false;
		RsDebug.LogWarning(eRsDebug.Valrinor, "Platform [ Success_PlatformLogin ] idpAccount={0}, playerId={1}", NZAuth.idpAccount, NZLocalPlayer.currentPlayer.playerId);
		NZIdpAccount idpAccount = NZAuth.idpAccount;
		if (idpAccount != null)
		{
			Status = eStatus.AuthLogin;
			if (idpAccount.idpCode == NZIdpAccount.NZIdpCode.Kakao2)
			{
				CurrentIDPCode = eIDPCode.Kakao2;
			}
			else if (idpAccount.idpCode == NZIdpAccount.NZIdpCode.Device)
			{
				CurrentIDPCode = eIDPCode.Device;
			}
			else
			{
				CurrentIDPCode = eIDPCode.None;
			}
			RegisterOnlinePushListener();
			UseValrinorPlatfrom = true;
			RsNetwork.Get.UserID = NZLocalPlayer.currentPlayer.playerId;
			RsNetwork.Get.Kind = eRsNetworkKind.Valrinor;
			RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.VersionCheck;
		}
		else
		{
			Failed_AuthIdpAccount();
		}
	}

	/// <summary>
	/// Local fallback. It returns true only when no user id was saved and the login window exists,
	/// after switching that window to the input sub-state. With a saved id, it restores the network
	/// kind and user id and moves to VersionCheck, yet still returns false. With no id and no
	/// window it does nothing and returns false.
	/// </summary>
	public bool DoLocalLogin()
	{
		if (string.IsNullOrEmpty(RsGlobalLocalDBMgr.Get.GameOption.LastUserID))
		{
			if (RsUIWindowLoginMain.Get != null)
			{
				RsUIWindowLoginMain.Get.SetSubState(eRsUISubState.Login_Input);
				return true;
			}
		}
		else
		{
			// IsLastServerNetwork chooses the platform network; otherwise the client-only kind is
			// used.
			RsNetwork.Get.Kind = (RsGlobalLocalDBMgr.Get.GameOption.IsLastServerNetwork ? eRsNetworkKind.Valrinor : eRsNetworkKind.Client);
			RsNetwork.Get.UserID = RsGlobalLocalDBMgr.Get.GameOption.LastUserID;
			RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.VersionCheck;
		}
		return false;
	}

	/// <summary>
	/// Both login entry points go through _PlatformLogin with the short first-attempt delay.
	/// </summary>
	public void DoPlatformLoginKakao2()
	{
		StartCoroutine(_PlatformLogin(NZIdpAccount.NZIdpCode.Kakao2, false));
	}

	public void DoPlatformLoginDevice()
	{
		StartCoroutine(_PlatformLogin(NZIdpAccount.NZIdpCode.Device, false));
	}

	/// <summary>
	/// Logs in with the given IDP. If the platform was never started, it starts it and waits while
	/// Status is Ready. Any status other than Start or AuthLogin then aborts with an error log. The
	/// login callback is polled like the start callback. The result leads to success, a return to
	/// the Kakao sub-state on cancel, a retry prompt on network-type errors, or a quit-only message
	/// naming the code.
	/// </summary>
	private IEnumerator _PlatformLogin(string idpCode, bool retry)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow("DoPlatformLogin", true);
		if (Status == eStatus.None)
		{
			DoPlatformStart();
		}
		while (Status == eStatus.Ready)
		{
			yield return null;
		}
		if (Status != eStatus.Start && Status != eStatus.AuthLogin)
		{
			RsDebug.LogError(eRsDebug.Valrinor, "Platform.DoPlatformLogin Error !! [ IdpCode = {0}, Status = {1} ]", idpCode, Status);
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow("DoPlatformLogin", false);
		}
		else
		{
			if (RsUIWindowLoginMain.Get != null)
			{
				RsUIWindowLoginMain.Get.SetSubState(eRsUISubState.Login_Logo);
			}
			yield return new WaitForEndOfFrame();
			if (retry)
			{
				yield return new WaitForSeconds(2f);
			}
			else
			{
				yield return new WaitForSeconds(0.5f);
			}
			RsDebug.LogWarning(eRsDebug.Valrinor, "Platform [ NZAuth.Login {0} ]", idpCode);
			NZResult loginResult = null;
			// Pause handling is suspended while the login UI runs: nothing is forwarded to the SDK
			// and reconnect mode is not armed. Both are restored one frame after the result
			// arrives.
			IsIgnoreApplicationPause = true;
			IsPauseToReConnectCheck = false;
			NZAuth.Login(idpCode, delegate(NZResult result)
			{
				loginResult = result;
			});
			while (loginResult == null)
			{
				yield return null;
			}
			yield return null;
			IsIgnoreApplicationPause = false;
			IsPauseToReConnectCheck = true;
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow("DoPlatformLogin", false);
			if (!loginResult.isSuccess)
			{
				RsDebug.LogWarning(eRsDebug.Valrinor, "Platform [ NZAuth.Login {0} ] isSuccess = {1}, code = {2}", idpCode, loginResult.isSuccess, loginResult.code);
				if (loginResult.code == NZResult.NZResultCode.UserCanceled)
				{
					// A cancel is not treated as an error: the game status becomes Login_Failed
					// and the Kakao login choice is shown again.
					RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.Login_Failed;
					if (RsUIWindowLoginMain.Get != null)
					{
						RsUIWindowLoginMain.Get.SetSubState(eRsUISubState.Login_Kakao);
					}
				}
				else if (loginResult.code == NZResult.NZResultCode.NetworkFailure || loginResult.code == NZResult.NZResultCode.ServerTimeout || loginResult.code == NZResult.NZResultCode.ServerConnectionFailed)
				{
					Retry_AuthLogin(idpCode);
				}
				else if (loginResult.code == NZResult.NZResultCode.NotInitialized)
				{
					// These known codes are passed as names so that the message shows text instead
					// of a number; unlisted codes fall through with the raw value.
					Failed_AuthLogin("NotInitialized");
				}
				else if (loginResult.code == NZResult.NZResultCode.BadRequest)
				{
					Failed_AuthLogin("BadRequest");
				}
				else if (loginResult.code == NZResult.NZResultCode.IdpAuthFailure)
				{
					Failed_AuthLogin("IdpAuthFailure");
				}
				else if (loginResult.code == NZResult.NZResultCode.AuthFailure)
				{
					Failed_AuthLogin("AuthFailure");
				}
				else
				{
					Failed_AuthLogin(loginResult.code);
				}
			}
			else
			{
				Success_PlatformLogin();
			}
			yield return null;
		}
	}

	/// <summary>
	/// failToExit decides whether a failed platform logout quits the app or only shows a message.
	/// </summary>
	public void DoLogout(bool failToExit)
	{
		StartCoroutine(_DoLogout(failToExit));
	}

	/// <summary>
	/// With the platform in use, it calls NZAuth.Logout and moves the game to LogOut only on
	/// success. Without the platform, it moves to LogOut at once.
	/// </summary>
	private IEnumerator _DoLogout(bool failToExit)
	{
		if (UseValrinorPlatfrom)
		{
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_DoLogout", true);
			yield return new WaitForEndOfFrame();
			yield return new WaitForSeconds(0.5f);
			NZResult logoutResult = null;
			NZAuth.Logout(delegate(NZResult result)
			{
				RsDebug.LogWarning(eRsDebug.Valrinor, "Platform [ NZAuth.Login(NZIdpAccount.NZIdpCode.Kakao2 ]");
				logoutResult = result;
			});
			while (logoutResult == null)
			{
				yield return null;
			}
			if (!logoutResult.isSuccess)
			{
				if (failToExit)
				{
					RsUtil.ApplicationQuit();
				}
				else
				{
					RsString.MsgBox(ZenteDex.GameData.Ref_FreeBundleString.NZAuth_Logout_Failed);
				}
			}
			else
			{
				RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.LogOut;
			}
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_DoLogout", false);
		}
		else
		{
			RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.LogOut;
		}
	}

	/// <summary>
	/// The two offsets page through the registered and invitable friend lists independently.
	/// </summary>
	public void SetKaKaoFriendInfos(int PlayUser_OffSet, int InviteUser_OffSet)
	{
		StartCoroutine(SetKaKaoFriendInfosProcess(PlayUser_OffSet, InviteUser_OffSet));
	}

	/// <summary>
	/// Fetches registered friends, then invitable friends, capped at 390 together: the second
	/// request asks for 390 minus the registered count, so 120 registered friends leave room for
	/// 270 invitable ones. Each wait loop ends when its list arrives or a failure clears IsSuccess.
	/// Kept registered friends are prepended to the invitable list and their ids sent for brief
	/// profiles. On failure, the window gets nulls instead.
	/// </summary>
	private IEnumerator SetKaKaoFriendInfosProcess(int PlayUser_OffSet, int InviteUser_OffSet)
	{
		bool IsSuccess = true;
		// Input stays locked for the whole fetch and is released after the branch below, on
		// success and failure alike.
		RsUIGlobalCommon.Get.GlobalInputLock("NZGetKaKaoFriendInfos", true);
		resultFriendInfo = null;
		resultPlayingFriendInfo = null;
		NZKakaoGameAPI.RequestRegisteredFriends(PlayUser_OffSet, 390, delegate(NZResult<NZKakaoFriendsResponse> result)
		{
			if (result.isSuccess)
			{
				IsSuccess = true;
				NZKakaoFriendsResponse content = result.content;
				if (content != null)
				{
					RsDebug.Log(eRsDebug.ByIxvatec, "Success RequestRegisteredFriends Count : " + content.friendInfoList.Count);
					resultPlayingFriendInfo = content.friendInfoList;
				}
			}
			else
			{
				IsSuccess = false;
				bool IsChangeState = false;
				// IsChangeState is thrown away here; it matters only when inviting.
				Failed_KaKaoFriends(result.code, ref IsChangeState);
			}
		});
		while (resultPlayingFriendInfo == null && IsSuccess)
		{
			yield return null;
		}
		if (IsSuccess)
		{
			// Skipped after a failed first request. The next wait loop then exits at once because
			// IsSuccess is already false.
			NZKakaoGameAPI.RequestInvitableFriends(InviteUser_OffSet, 390 - resultPlayingFriendInfo.Count, delegate(NZResult<NZKakaoFriendsResponse> result)
			{
				if (result.isSuccess)
				{
					IsSuccess = true;
					NZKakaoFriendsResponse content = result.content;
					if (content != null)
					{
						RsDebug.Log(eRsDebug.ByIxvatec, "Success RequestInvitableFriends Count : " + content.friendInfoList.Count);
						resultFriendInfo = content.friendInfoList;
					}
				}
				else
				{
					IsSuccess = false;
					bool IsChangeState = false;
					Failed_KaKaoFriends(result.code, ref IsChangeState);
				}
			});
		}
		while (resultFriendInfo == null && IsSuccess)
		{
			yield return null;
		}
		if (IsSuccess)
		{
			List<string> requestPlayerId = new List<string>();
			foreach (NZKakaoFriendInfo nzKakaoFriendInfo in resultPlayingFriendInfo)
			{
				// Keeps a registered friend only if it has a player id, is not already a platform
				// friend, and is not blocked in either direction.
				if (nzKakaoFriendInfo != null && !string.IsNullOrEmpty(nzKakaoFriendInfo.playerId) && !ZenteDex.GameContext.CDFriend.Get.IsValrinorFriend(nzKakaoFriendInfo.playerId) && !ZenteDex.GameContext.CDFriend.Get.IsBlockValrinorFriend(nzKakaoFriendInfo.playerId) && !ZenteDex.GameContext.CDFriend.Get.IsBlockerValrinorFriend(nzKakaoFriendInfo.playerId))
				{
					requestPlayerId.Add(nzKakaoFriendInfo.playerId);
					// Inserting at 0 puts the kept registered friends ahead of the invitable ones,
					// in reverse order: keeping A then B gives B, A, then the invitable entries.
					resultFriendInfo.Insert(0, nzKakaoFriendInfo);
				}
			}
			RsDebug.Log(eRsDebug.ByIxvatec, "Success GetKakaoFriendInfos requestPlayerId Count :" + requestPlayerId.Count);
			// Runs the profile request as a queued task rather than inside this coroutine.
			RsTask.Get.Request(_GetBrifeUserProfile(requestPlayerId), 100, 0);
		}
		else
		{
			RsUIMode.WindowFriendAdd.UpdateSocialLayoutScrollView(null, null);
		}
		RsUIGlobalCommon.Get.GlobalInputLock("NZGetKaKaoFriendInfos", false);
		yield return null;
	}

	/// <summary>
	/// Shows the message for an invite or friend-list failure code. It sets IsChangeState for -504,
	/// -530 and -531, which tells the caller to change the friend's slot. -501 shows nothing, -531
	/// also records the last invited uuid locally, and any unlisted code shows the generic connect
	/// failure with the number. nickName is used only for -530.
	/// </summary>
	private void Failed_KaKaoFriends(int code, ref bool IsChangeState, string nickName = null)
	{
		switch (code)
		{
		case -501:
			break;
		case -504:
			RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Kakao_Invite_Failed_OS);
			IsChangeState = true;
			break;
		case -530:
			RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Friend_Invite_Failed, null, nickName);
			IsChangeState = true;
			break;
		case -531:
			if (SendMessage_nzKakaoFriendInfo != null)
			{
				RsUtil.AddLocalInviteInfo(SendMessage_nzKakaoFriendInfo.uuid, true);
			}
			// The waiting message takes its day count from the server constants.
			RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Friend_Invite_Failed_Waiting, null, RsServerConstants.Get.KAKAO_INVITE_WAIT_TIME_DAY);
			IsChangeState = true;
			break;
		case -532:
			RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Friend_Invite_Failed_DailyLimit);
			break;
		case -777:
			RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Network_Unstable);
			break;
		default:
			RsString.MsgBox(ZenteDex.GameData.Ref_FreeBundleString.NZAuth_Connect_Failed, delegate(RsUIMessageBox msgBox, ZenteDex.GameData.Type_MessageBoxResult result)
			{
			}, code);
			break;
		}
	}

	public void CheckPermission(string permission)
	{
		StartCoroutine(_CheckPermission(permission));
	}

	/// <summary>
	/// Runs SignUpPhoto once the permission can be used. On API levels below 23, which have no
	/// runtime permission prompt, it runs at once. Otherwise it runs only when
	/// NZApplication.RequestPermission succeeds and reports the permission granted. A denial or an
	/// error is only logged.
	/// </summary>
	public IEnumerator _CheckPermission(string permission)
	{
		if (API_VERSION == 0)
		{
			// Reads Build.VERSION.SDK_INT through AndroidJavaClass; the using block releases the
			// Java class reference.
			using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("android.os.Build$VERSION"))
			{
				API_VERSION = androidJavaClass.GetStatic<int>("SDK_INT");
			}
		}
		RsDebug.Log(eRsDebug.ByIxvatec, string.Format("NZApplication.RequestPermission API_VERSION {0}", API_VERSION));
		if (API_VERSION < 23)
		{
			RsDebug.Log(eRsDebug.ByIxvatec, string.Format("NZApplication.RequestPermission Pass CheckPermission", new object[0]));
			RsUIMode.WindowPhotoSelect.SignUpPhoto();
		}
		else
		{
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
			int code = 0;
			bool IsResult = false;
			bool IsSuccess = true;
			RsDebug.Log(eRsDebug.ByIxvatec, string.Format("NZApplication.RequestPermission({0}) Start", permission));
			NZApplication.RequestPermission(permission, delegate(NZResult<bool> result)
			{
				if (result.isSuccess)
				{
					RsDebug.Log(eRsDebug.ByIxvatec, string.Format("_CheckPermission result.isSuccess = true result.content {0}", result.content));
					IsResult = true;
					// A successful call is not enough; content carries whether the permission was
					// actually granted.
					IsSuccess = result.content;
				}
				else
				{
					RsDebug.Log(eRsDebug.ByIxvatec, string.Format("_CheckPermission result.isSuccess = false"));
					IsResult = true;
					IsSuccess = false;
					code = result.code;
				}
			});
			while (!IsResult)
			{
				yield return null;
			}
			RsDebug.Log(eRsDebug.ByIxvatec, string.Format("_CheckPermission IsResult {0} code {1}", IsSuccess, code));
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
			if (IsSuccess)
			{
				RsUIMode.WindowPhotoSelect.SignUpPhoto();
			}
			RsDebug.Log(eRsDebug.ByIxvatec, string.Format("NZApplication.RequestPermission({0}) End", permission));
		}
		yield return null;
	}

	/// <summary>
	/// Asks the server for brief profiles of the kept registered friends. Only the platform network
	/// kind sends the request; other kinds just show and hide the wait window.
	/// </summary>
	private IEnumerator _GetBrifeUserProfile(List<string> requestPlayerId)
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			GetBriefUserProfilesReq req = new GetBriefUserProfilesReq();
			req.targetPlayerIds = requestPlayerId;
			yield return RsNetwork.Get.RequestValrinor<GetBriefUserProfilesRes>(req, OnRes_GetBrifeUserProfile, 0f);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}

	/// <summary>
	/// On SUCCESS, hands the friend list built by SetKaKaoFriendInfosProcess and the profiles to
	/// the friend-add window; briefProfiles is passed on even when null. Any other result returns
	/// NextExecute and leaves the window untouched.
	/// </summary>
	private eCommonResponse OnRes_GetBrifeUserProfile(ZenteDex.GameData.Ref_CmdResult cmdResult, GetBriefUserProfilesRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		RsDebug.Log(eRsDebug.ByIxvatec, "Response OnRes_GetBrifeUserProfile");
		if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		if (data.briefProfiles != null)
		{
			RsDebug.Log(eRsDebug.ByIxvatec, "Success OnRes_GetBrifeUserProfile data.briefProfiles Count :" + data.briefProfiles.Count);
		}
		RsUIMode.WindowFriendAdd.UpdateSocialLayoutScrollView(resultFriendInfo, data.briefProfiles);
		return eCommonResponse.PassThrough;
	}

	public void KaKaoInviteSendMessage(NZKakaoFriendInfo nzKakaoFriendInfo)
	{
		StartCoroutine(KaKaoInviteSendMessageProcess(nzKakaoFriendInfo));
	}

	/// <summary>
	/// Sends one invite. A friend whose talkOs is ios is refused locally with code -504, and the
	/// slot changes without any platform call. Otherwise the friend is stored in
	/// SendMessage_nzKakaoFriendInfo and input is locked while RequestSendInviteMessage runs.
	/// Success queues the promotion check; failure goes through Failed_KaKaoFriends with the
	/// nickname.
	/// </summary>
	private IEnumerator KaKaoInviteSendMessageProcess(NZKakaoFriendInfo nzKakaoFriendInfo)
	{
		if (nzKakaoFriendInfo != null)
		{
			int resultCode = 0;
			bool IsTry = true;
			bool IsChangeDisableState = false;
			RsDebug.Log(eRsDebug.ByIxvatec, string.Format("KaKaoInviteSendMessage id :{0}", nzKakaoFriendInfo.id));
			RsDebug.Log(eRsDebug.ByIxvatec, string.Format("KaKaoInviteSendMessage serviceUserId :{0}", nzKakaoFriendInfo.serviceUserId));
			RsDebug.Log(eRsDebug.ByIxvatec, string.Format("KaKaoInviteSendMessage uuid :{0}", nzKakaoFriendInfo.uuid));
			RsDebug.Log(eRsDebug.ByIxvatec, string.Format("KaKaoInviteSendMessage talkOs :{0}", nzKakaoFriendInfo.talkOs));
			if (nzKakaoFriendInfo.talkOs == "ios")
			{
				IsTry = false;
				IsChangeDisableState = true;
				resultCode = -504;
				RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Kakao_Invite_Failed_OS);
			}
			if (IsTry)
			{
				SendMessage_nzKakaoFriendInfo = nzKakaoFriendInfo;
				RsUIGlobalCommon.Get.GlobalInputLock("KaKaoInviteSendMessage", true);
				string msg = RsString.Get(ZenteDex.GameData.Ref_GameString.Friend_Invite_Message);
				string msgButton = RsString.Get(ZenteDex.GameData.Ref_GameString.Friend_Invite_Message_Btn);
				NZResult result = null;
				NZKakaoGameAPI.RequestSendInviteMessage(nzKakaoFriendInfo, "462", null, delegate(NZResult<bool> sendResult)
				{
					result = sendResult;
				});
				while (result == null)
				{
					yield return null;
				}
				RsUIGlobalCommon.Get.GlobalInputLock("KaKaoInviteSendMessage", false);
				if (result.isSuccess)
				{
					RsTask.Get.Request(_CheckInviteFriendPromotion(), 100, 0);
				}
				else
				{
					resultCode = result.code;
					Failed_KaKaoFriends(result.code, ref IsChangeDisableState, nzKakaoFriendInfo.profileNickname);
				}
			}
			// The slot is updated with resultCode only when the refusal or failure path asked for
			// it; a successful send updates it later from the promotion response.
			if (IsChangeDisableState)
			{
				RsUIMode.WindowFriendAdd.SetFriendSlotByKakaoId(nzKakaoFriendInfo.uuid, resultCode);
			}
		}
		yield return null;
	}

	/// <summary>
	/// Reports the invite to the server, on the platform network kind only;
	/// OnRes_CheckInviteFriendPromotion handles the answer.
	/// </summary>
	public IEnumerator _CheckInviteFriendPromotion()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			CheckInviteFriendPromotionReq req = new CheckInviteFriendPromotionReq();
			yield return RsNetwork.Get.RequestValrinor<CheckInviteFriendPromotionRes>(req, OnRes_CheckInviteFriendPromotion, 0f);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}

	/// <summary>
	/// After a successful report, stores the server's invite count and records the invited uuid
	/// locally. It then shows the reward window when a reward comes back, or the success message
	/// naming the friend when no reward comes. Finally it refreshes the friend slot and calls
	/// LateUpdateInfo on the user data.
	/// </summary>
	private eCommonResponse OnRes_CheckInviteFriendPromotion(ZenteDex.GameData.Ref_CmdResult cmdResult, CheckInviteFriendPromotionRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		RsDebug.Log(eRsDebug.ByIxvatec, "Response OnRes_CheckInviteFriendPromotion");
		if (cmdResult != ZenteDex.GameData.Ref_CmdResult.SUCCESS)
		{
			return eCommonResponse.NextExecute;
		}
		ZenteDex.GameContext.CDFriendAdd.Get.CurrentInviteCount = (int)data.invitingCount;
		if (SendMessage_nzKakaoFriendInfo != null)
		{
			RsUtil.AddLocalInviteInfo(SendMessage_nzKakaoFriendInfo.uuid);
		}
		if (data.reward != null)
		{
			// If the reward item has no data entry, neither the reward window nor the success
			// message appears.
			ZenteDex.GameData.DBC_ItemData data2 = ZenteDex.GameData.DBC_ItemData.GetData(data.reward.rewardItemId, true);
			if (data2 != null)
			{
				RsUIMode.WindowFriendAdd.SetInviteRewardInfo();
				RsUIWindowLoginBonusResult window = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLoginBonusResult>(eRsWindowType.LoginBonus_Result);
				if (window != null)
				{
					int rewardItemId = data.reward.rewardItemId;
					int rewardAmount = data.reward.rewardAmount;
					string rewardItemName = RsString.GetWithFormat(data2.Desc);
					string dsc_ReturningReward = RsString.Get(ZenteDex.GameData.Ref_UIString.Dsc_InviteFriendReward_Postbox);
					ZenteDex.GameContext.CDLoginBonusRewardResult reward = new ZenteDex.GameContext.CDLoginBonusRewardResult(rewardItemId, rewardAmount, rewardItemName, dsc_ReturningReward);
					window.SetReward(reward);
					RsUIWindow.ShowWindow(window);
				}
			}
		}
		else if (SendMessage_nzKakaoFriendInfo != null)
		{
			RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Friend_Invite_Success, null, SendMessage_nzKakaoFriendInfo.profileNickname);
		}
		if (SendMessage_nzKakaoFriendInfo != null)
		{
			RsUIMode.WindowFriendAdd.SetFriendSlotByKakaoId(SendMessage_nzKakaoFriendInfo.uuid);
		}
		RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Account linking needs a platform session, so without one it only logs a warning.
	/// </summary>
	public void DoAccountConnect()
	{
		if (UseValrinorPlatfrom)
		{
			StartCoroutine(_DoAccountConnect());
		}
		else
		{
			RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.DoAccountConnect [ UseValrinorPlatform is false. ]");
		}
	}

	/// <summary>
	/// Links the current session to a Kakao2 account. Success refreshes the option labels and asks
	/// the game server to record the link. Already-used accounts get their own message and
	/// UserCanceled shows nothing. Other codes show the connect failure with a name, or with Etc.
	/// followed by the raw code.
	/// </summary>
	public IEnumerator _DoAccountConnect()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow("AccountConnect", true);
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(0.5f);
		NZResult result = null;
		NZAuth.Connect(NZIdpAccount.NZIdpCode.Kakao2, delegate(NZResult res)
		{
			result = res;
		});
		while (result == null)
		{
			yield return null;
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow("AccountConnect", false);
		if (result.isSuccess)
		{
			RsUIMode.WindowGameOption.SettingLabel();
			RsRequest.Do_LinkKakaoAccount();
		}
		else if (result.code == NZResult.NZResultCode.InvalidParameter)
		{
			Failed_AccountConnect("InvalidParameter");
		}
		else if (result.code == NZResult.NZResultCode.NotAuthorized)
		{
			Failed_AccountConnect("NotAuthorized");
		}
		else if (result.code == NZResult.NZResultCode.InvalidState)
		{
			Failed_AccountConnect("InvalidState");
		}
		else if (result.code == NZResult.NZResultCode.AlreadyUsedIDPAccount)
		{
			Failed_AccountConnect_AlreadyUsedIDPAccount();
		}
		else if (result.code != NZResult.NZResultCode.UserCanceled)
		{
			Failed_AccountConnect(string.Format("Etc.{0}", result.code));
		}
	}

	public void DoUnregister()
	{
		StartCoroutine(_DoUnregister());
	}

	/// <summary>
	/// Deletes the platform account. Success sends the game to Leave; failure is only logged, with
	/// no message to the player.
	/// </summary>
	private IEnumerator _DoUnregister()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_DoUnregister", true);
		yield return new WaitForEndOfFrame();
		NZResult unregisterResult = null;
		NZAuth.Unregister(delegate(NZResult result)
		{
			unregisterResult = result;
		});
		while (unregisterResult == null)
		{
			yield return null;
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_DoUnregister", false);
		if (unregisterResult.isSuccess)
		{
			RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.Leave;
		}
		else
		{
			RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.DoUnregister failed [ code = {0} ]", unregisterResult.code);
		}
	}

	/// <summary>
	/// Runs only after the platform started, so the SDK views below are never opened before that.
	/// </summary>
	public void ShowNoticeView()
	{
		if (Status == eStatus.Start || Status == eStatus.AuthLogin)
		{
			StartCoroutine(_ShowNoticeView());
		}
	}

	/// <summary>
	/// Shows the notice view on the platform network kind only, with reconnect arming off while it
	/// is open.
	/// </summary>
	private IEnumerator _ShowNoticeView()
	{
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			RsDebug.LogWarning(eRsDebug.Valrinor, "Platform._ShowNoticeView Start");
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_ShowNoticeView", true);
			yield return new WaitForEndOfFrame();
			yield return new WaitForSeconds(0.5f);
			IsPauseToReConnectCheck = false;
			NZResult<string> noticeResult = null;
			NZSupport.ShowNoticeView(delegate(NZResult<string> result)
			{
				noticeResult = result;
			});
			while (noticeResult == null)
			{
				yield return null;
			}
			IsPauseToReConnectCheck = true;
			RsDebug.LogWarning(eRsDebug.Valrinor, "Platform._ShowNoticeView End [ isSuccess = {0}, content = {1} ]", noticeResult.isSuccess, noticeResult.content);
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_ShowNoticeView", false);
		}
	}

	public void ShowCouponPopup()
	{
		if (Status == eStatus.Start || Status == eStatus.AuthLogin)
		{
			StartCoroutine(_ShowCouponPopup());
		}
	}

	/// <summary>
	/// On a successful result it shows the coupon success message; a failed result shows nothing.
	/// </summary>
	private IEnumerator _ShowCouponPopup()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_ShowCouponPopup", true);
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(0.5f);
		NZResult couponResult = null;
		NZCoupon.ShowCouponPopup(delegate(NZResult result)
		{
			couponResult = result;
		});
		while (couponResult == null)
		{
			yield return null;
		}
		if (couponResult.isSuccess)
		{
			RsString.MsgBox(ZenteDex.GameData.Ref_MessageBox.Coupon_Success);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_ShowCouponPopup", false);
	}

	/// <summary>
	/// Opens the CS view directly with no callback, after the same status check.
	/// </summary>
	public void ShowCSView()
	{
		if (Status == eStatus.Start || Status == eStatus.AuthLogin)
		{
			NZSupport.ShowCSView();
		}
	}

	/// <summary>
	/// Forwards app pause and resume to the SDK. It is ignored before the platform starts and
	/// during login. On pause, it stamps PauseStartTime and arms reconnect mode if checking is on.
	/// On resume, it measures the pause against that stamp and runs _Resume; a 75-second pause
	/// passes 75.0.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if (Status == eStatus.None)
		{
			return;
		}
		if (IsIgnoreApplicationPause)
		{
			return;
		}
		double elapsedPauseSeconds = 0.0;
		if (pauseStatus)
		{
			PauseStartTime = DateTime.UtcNow;
			if (IsPauseToReConnectCheck)
			{
				IsPauseToReConnectCheckMode = true;
			}
		}
		else
		{
			elapsedPauseSeconds = (DateTime.UtcNow - PauseStartTime).TotalSeconds;
		}
		RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.OnApplicationPause [ pause = {0} ]", pauseStatus);
		if (!pauseStatus)
		{
			StartCoroutine(_Resume(elapsedPauseSeconds));
		}
		else
		{
			RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.OnApplicationPause [ NZApplication.Pause Start ]");
			NZApplication.Pause(delegate(NZResult result)
			{
				RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.OnApplicationPause [ NZApplication.Pause End ]");
			});
		}
	}

	/// <summary>
	/// Resumes the SDK, then re-reads the IDP from NZAuth. With reconnect mode armed, a pause of 60
	/// seconds or more, or a negative one caused by the clock moving back, sends the game to
	/// ReConnect: 75 seconds reconnects, 30 does not. A successful resume with no account after
	/// AuthLogin ends in a quit-only message. A failed resume goes to Failed_AuthResume.
	/// </summary>
	private IEnumerator _Resume(double elapsedPauseSeconds)
	{
		RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.OnApplicationPause [ NZApplication.Resume Start ]");
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow("NZApplication.Resume", true);
		yield return null;
		NZResult resumeResult = null;
		NZApplication.Resume(delegate(NZResult result)
		{
			resumeResult = result;
		});
		while (resumeResult == null)
		{
			yield return null;
		}
		GC.Collect();
		RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.OnApplicationPause [ NZApplication.Resume End ] isSuccess = {0}, code = {1}", resumeResult.isSuccess, resumeResult.code);
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow("NZApplication.Resume", false);
		if (resumeResult.isSuccess)
		{
			NZIdpAccount idpAccount = NZAuth.idpAccount;
			if (idpAccount != null)
			{
				if (idpAccount.idpCode == NZIdpAccount.NZIdpCode.Kakao2)
				{
					CurrentIDPCode = eIDPCode.Kakao2;
				}
				else if (idpAccount.idpCode == NZIdpAccount.NZIdpCode.Device)
				{
					CurrentIDPCode = eIDPCode.Device;
				}
				else
				{
					CurrentIDPCode = eIDPCode.None;
				}
				if (IsPauseToReConnectCheckMode && (elapsedPauseSeconds >= 60.0 || elapsedPauseSeconds < 0.0))
				{
					RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.ReConnect;
					RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.OnApplicationPause [ NZApplication.Resume ] ReConnect");
				}
			}
			else if (Status == eStatus.AuthLogin)
			{
				RsDebug.LogError(eRsDebug.Valrinor, "Platform.Failed_AuthResume [ isSuccess = true, idpAccount = null ]");
				RsString.MsgBox(ZenteDex.GameData.Ref_FreeBundleString.NZAuth_Resume_Failed, delegate(RsUIMessageBox msgBox, ZenteDex.GameData.Type_MessageBoxResult result)
				{
					if (result == ZenteDex.GameData.Type_MessageBoxResult.OK)
					{
						RsUtil.ApplicationQuit();
					}
				}, "idpAccount is null");
			}
		}
		else
		{
			Failed_AuthResume(resumeResult.code);
		}
		// Disarmed on every path, so the next resume needs a freshly armed pause.
		IsPauseToReConnectCheckMode = false;
	}

	/// <summary>
	/// Registers three handlers: online push, game-server messages and game-server connection
	/// state. UnRegisterOnlinePushListener removes the same three.
	/// </summary>
	private void RegisterOnlinePushListener()
	{
		NZSession.RegisterOnlinePushListener(RsOnlinePush.RecvBody);
		NZGameServer.RegisterGameServerMessageListener(RsGameServerMessage.Get.RecvBody);
		NZGameServer.RegisterGameServerConnectionListener(GameServer_Connection_Listener);
	}

	private void UnRegisterOnlinePushListener()
	{
		NZSession.UnregisterOnlinePushListener(RsOnlinePush.RecvBody);
		NZGameServer.UnregisterGameServerMessageListener(RsGameServerMessage.Get.RecvBody);
		NZGameServer.UnregisterGameServerConnectionListener(GameServer_Connection_Listener);
	}

	/// <summary>
	/// The Kakao profile getters return empty or zero unless logged in through Kakao2.
	/// </summary>
	public string Kakao2_ProfileImagePath
	{
		get
		{
			return (!IsIdpKakao2) ? string.Empty : NZKakaoUserProfile.userProfile.profileImagePath;
		}
	}

	public string Kakao2_ThumbnailImagePath
	{
		get
		{
			return (!IsIdpKakao2) ? string.Empty : NZKakaoUserProfile.userProfile.thumbnailImagePath;
		}
	}

	public int Kakao2_TodayInviteCount
	{
		get
		{
			return (!IsIdpKakao2) ? 0 : NZKakaoUserProfile.userProfile.remainingInviteCount;
		}
	}

	/// <summary>
	/// Push settings can be read only after the platform started; before that it logs an error and
	/// reports false.
	/// </summary>
	public bool IsPushOptionPlayer
	{
		get
		{
			if (Status == eStatus.Start || Status == eStatus.AuthLogin)
			{
				bool flag = NZPush.IsEnablePush(NZPush.PushOptionPlayer);
				RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.NZPush.IsPushOptionPlayer = {0}", flag);
				return flag;
			}
			RsDebug.LogError(eRsDebug.Valrinor, "Platform.NZPush.IsPushOptionPlayer = false [ Status = {0} ]", Status);
			return false;
		}
	}

	public bool IsPushOptionNight
	{
		get
		{
			if (Status == eStatus.Start || Status == eStatus.AuthLogin)
			{
				bool flag = NZPush.IsEnablePush(NZPush.PushOptionNight);
				RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.NZPush.IsPushOptionNight = {0}", flag);
				return flag;
			}
			RsDebug.LogError(eRsDebug.Valrinor, "Platform.NZPush.IsPushOptionNight = false [ Status = {0} ]", Status);
			return false;
		}
	}

	/// <summary>
	/// Shows the SDK's starting promotion popups inside a task group, with reconnect arming off.
	/// When they return a non-empty content string, a deep-link task is inserted to run next in the
	/// same group. Other network kinds skip it.
	/// </summary>
	public IEnumerator _StartingPromotion(RsTaskGroup taskGroup)
	{
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			RsDebug.LogWarning(eRsDebug.Valrinor, "Platform._StaringPromotion Start");
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_StartingPromotion", true);
			yield return new WaitForEndOfFrame();
			yield return new WaitForSeconds(0.5f);
			IsPauseToReConnectCheck = false;
			NZResult<string> promotionResult = null;
			NZPromotionUI.ShowStartingPromotionPopups(delegate(NZResult<string> result)
			{
				promotionResult = result;
			});
			while (promotionResult == null)
			{
				yield return null;
			}
			IsPauseToReConnectCheck = true;
			RsDebug.LogWarning(eRsDebug.Valrinor, "Platform._StaringPromotion End [ isSuccess = {0}, content = {1} ]", promotionResult.isSuccess, promotionResult.content);
			if (promotionResult.isSuccess && !string.IsNullOrEmpty(promotionResult.content))
			{
				taskGroup.AddTaskAtNext(new RsTask_Enumerator(_PromotionDeepLink(promotionResult.content)));
			}
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_StartingPromotion", false);
		}
	}

	/// <summary>
	/// Acts on content made of the prefix, a key, a dot and a number. Once the prefix is removed
	/// and the rest split at dots, SHOPOPEN.3 gives key SHOPOPEN and value 3. IAP buys product
	/// value and waits until the purchase callback fires and no purchase-failed box is open.
	/// SHOPOPEN and CASHSHOPOPEN open that shop at tab value and wait until the mode closes. Other
	/// keys, or fewer than two parts, do nothing.
	/// </summary>
	public IEnumerator _PromotionDeepLink(string deepLinkUrl)
	{
		RsDebug.Log(deepLinkUrl);
		if (deepLinkUrl.Contains("zinnylink://"))
		{
			string sz = deepLinkUrl.Replace("zinnylink://", string.Empty);
			string[] tmps = sz.Split('.');
			if (tmps != null && 2 <= tmps.Length)
			{
				string linkKey = tmps[0];
				// The second part must be an integer; Convert.ToInt32 throws on anything else.
				int linkValue = Convert.ToInt32(tmps[1]);
				if ("IAP" == linkKey)
				{
					bool bwait2 = true;
					RsBillingMgr.Get.PurchaseProduct(linkValue, delegate
					{
						bwait2 = false;
					});
					while (bwait2 || RsUIGlobalCommon.Get.IsHaveMsgBox(ZenteDex.GameData.Ref_MessageBox.Shop_Cash_Buy_Failed))
					{
						yield return true;
					}
				}
				else
				{
					eRsUIMode checkMode = eRsUIMode.None;
					if ("SHOPOPEN" == linkKey)
					{
						RsUIMode.WindowShop.OpenTabType = (ZenteDex.GameData.Type_ShopTapType)linkValue;
						RsUIMode.Begin(eRsUIMode.Shop_Main, RsUIMode.eOption.useWindowTask);
						checkMode = eRsUIMode.Shop_Main;
					}
					else if ("CASHSHOPOPEN" == linkKey)
					{
						RsUIMode.WindowShopCash.SetCashShopTab((ZenteDex.GameData.Type_ShopTapType)linkValue);
						RsUIMode.Begin(eRsUIMode.Shop_Cash, RsUIMode.eOption.useWindowTask);
						checkMode = eRsUIMode.Shop_Cash;
					}
					if (checkMode != 0)
					{
						bool bwait = true;
						// Polls once per frame until the opened mode is gone from RsUIMode.Array,
						// so the task group stays on this step while the shop is open.
						while (bwait)
						{
							bwait = false;
							eRsUIMode[] array = RsUIMode.Array;
							foreach (eRsUIMode item in array)
							{
								if (item == checkMode)
								{
									bwait = true;
									break;
								}
							}
							yield return true;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Only the platform network kind queries the SDK; every other kind reports false.
	/// </summary>
	public bool IsHaveEndingPromotion
	{
		get
		{
			if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
			{
				NZResult<NZPromotion> nZResult = NZPromotion.LoadEndingPromotion();
				RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.EndingPromotionInfo [ isSuccess = {0} ]", nZResult.isSuccess);
				return (nZResult != null) ? true : false;
			}
			return false;
		}
	}

	/// <summary>
	/// Returns whether the popup coroutine was started, which needs the platform network and a
	/// started platform.
	/// </summary>
	public bool DoEndingPromotion()
	{
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor && (Status == eStatus.Start || Status == eStatus.AuthLogin))
		{
			StartCoroutine(_EndingPromotion());
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shows the ending promotion popups under an input lock, with reconnect arming off.
	/// IsEndingPromotionCoroutine lets only one run at a time, so a second call during a run ends
	/// at once. Off the platform network, it asks the player whether to quit instead.
	/// </summary>
	public IEnumerator _EndingPromotion()
	{
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			if (!IsEndingPromotionCoroutine)
			{
				IsEndingPromotionCoroutine = true;
				RsDebug.LogWarning(eRsDebug.Valrinor, "Platform._EndingPromotion Start");
				RsUIGlobalCommon.Get.GlobalInputLock("_EndingPromotion", true);
				yield return new WaitForEndOfFrame();
				yield return new WaitForSeconds(0.5f);
				IsPauseToReConnectCheck = false;
				NZResult<string> promotionResult = null;
				NZPromotionUI.ShowEndingPromotionPopups(delegate(NZResult<string> result)
				{
					promotionResult = result;
				});
				while (promotionResult == null)
				{
					yield return null;
				}
				IsPauseToReConnectCheck = true;
				RsDebug.LogWarning(eRsDebug.Valrinor, "Platform._EndingPromotion End [ isSuccess = {0}, content = {1} ]", promotionResult.isSuccess, promotionResult.content);
				RsUIGlobalCommon.Get.GlobalInputLock("_EndingPromotion", false);
				IsEndingPromotionCoroutine = false;
			}
		}
		else
		{
			RsString.MsgBox(ZenteDex.GameData.Ref_FreeBundleString.Game_Quit_Ask, delegate(RsUIMessageBox msgBox, ZenteDex.GameData.Type_MessageBoxResult result)
			{
				if (result == ZenteDex.GameData.Type_MessageBoxResult.OK)
				{
					RsUtil.ApplicationQuit();
				}
			});
		}
	}

	/// <summary>
	/// On Connected, queues an OpenSessionReq task and starts the notice bar; on Disconnected,
	/// stops the bar. On ConnectionFailed, it only logs the code and description. IsInstancing
	/// keeps these calls from creating the status manager.
	/// </summary>
	private void GameServer_Connection_Listener(NZGameServer.NZGameServerState state, NZResult result)
	{
		if (state == NZGameServer.NZGameServerState.Connected)
		{
			RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.GameServer_Connection_Listener [ state = {0} ]", state);
			RsTask.Get.Request(_OpenSessionReq());
			if (RsGlobalGameStatusMgr.IsInstancing)
			{
				RsGlobalGameStatusMgr.Get.SettingNoticeBarProcess(true);
			}
		}
		else if (state == NZGameServer.NZGameServerState.Disconnected)
		{
			RsDebug.LogWarning(eRsDebug.Valrinor, "Platform.GameServer_Connection_Listener [ state = {0} ]", state);
			if (RsGlobalGameStatusMgr.IsInstancing)
			{
				RsGlobalGameStatusMgr.Get.SettingNoticeBarProcess(false);
			}
		}
		else if (state == NZGameServer.NZGameServerState.ConnectionFailed)
		{
			int code = result.code;
			RsDebug.LogError(eRsDebug.Valrinor, "Platform.GameServer_Connection_Listener [ state = {0}, resultCode = {1}, desc = {2} ]", state, code, result.description);
		}
	}

	private IEnumerator _OpenSessionReq()
	{
		OpenSessionReq req = new OpenSessionReq();
		yield return RsNetwork.Get.RequestValrinor<OpenSessionRes>(req, Res_OpenSession, 0f);
	}

	/// <summary>
	/// The open-session response is accepted without inspecting the result.
	/// </summary>
	private eCommonResponse Res_OpenSession(ZenteDex.GameData.Ref_CmdResult cmdResult, OpenSessionRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Sends an action log only on the platform network after the platform started; otherwise the
	/// entry is dropped silently. A failed send logs the dictionary as JSON.
	/// </summary>
	private void Wirte_ActionLog(Dictionary<string, object> logDic)
	{
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor && (Status == eStatus.Start || Status == eStatus.AuthLogin))
		{
			NZLogBucket.WriteActionLog(logDic, delegate(NZResult result)
			{
				if (!result.isSuccess)
				{
					string arg = RsNetFunction.ToJson(logDic);
					RsDebug.LogError(eRsDebug.Valrinor, "Platform.Wirte_ActionLog Failed!!! logDic = {0}", arg);
				}
			});
		}
	}

	/// <summary>
	/// Exception entries use category exception and action occured, plus the request type, message
	/// and stack trace.
	/// </summary>
	public void Write_ActionLog_Exception(string logString, string stackTrace, string requestType)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary["category"] = "exception";
		dictionary["action"] = "occured";
		dictionary["requestType"] = requestType;
		dictionary["exception"] = logString;
		dictionary["trace"] = stackTrace;
		Wirte_ActionLog(dictionary);
	}

	/// <summary>
	/// Every eActionLog value has a case, and all four send category playerStep with their own
	/// action.
	/// </summary>
	public void Write_ActionLog(eActionLog logKind)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		switch (logKind)
		{
		case eActionLog.ResourcePath:
			dictionary["category"] = "playerStep";
			dictionary["action"] = "completeResourcePatch";
			break;
		case eActionLog.CharacterCreation:
			dictionary["category"] = "playerStep";
			dictionary["action"] = "completeCharacterCreation";
			break;
		case eActionLog.NicknameSetting:
			dictionary["category"] = "playerStep";
			dictionary["action"] = "completeNicknameSetting";
			break;
		case eActionLog.TutorialStart:
			dictionary["category"] = "playerStep";
			dictionary["action"] = "startTutorial";
			break;
		}
		Wirte_ActionLog(dictionary);
	}

	/// <summary>
	/// label carries the save point id as text, so 12 is sent as "12".
	/// </summary>
	public void Write_ActionLog_TutorialComplete(int savePointID)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary["category"] = "playerStep";
		dictionary["action"] = "completeTutorial";
		dictionary["label"] = savePointID.ToString();
		Wirte_ActionLog(dictionary);
	}

	/// <summary>
	/// Adds 1 to the counter for the kind's category and action, with an optional label. It runs
	/// only on the platform network after the platform started. The category/action table is built
	/// once on first use.
	/// </summary>
	public void Write_SummaryLog(eSummaryLog kind, string label = null)
	{
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor && (Status == eStatus.Start || Status == eStatus.AuthLogin))
		{
			if (AccumulateKeyInfos == null)
			{
				// Size 35 matches the entries before Max. A name that does not split into exactly
				// two parts is logged and its slot stays null.
				AccumulateKeyInfos = new LogKeyInfo[35];
				for (int i = 0; i < 35; i++)
				{
					string text = ((eSummaryLog)i).ToString();
					string[] array = text.Split(new char[1]
					{
						'_'
					}, StringSplitOptions.RemoveEmptyEntries);
					if (array.Length == 2)
					{
						AccumulateKeyInfos[i] = new LogKeyInfo();
						AccumulateKeyInfos[i].category = array[0];
						AccumulateKeyInfos[i].action = array[1];
					}
					else
					{
						RsDebug.LogError(eRsDebug.Valrinor, "RsPlatformMgr.Write_Acculate_Log [ enum token count = {0} ]", array.Length);
					}
				}
			}
			// The enum value indexes the table directly, so the table order follows the enum
			// order.
			string category = AccumulateKeyInfos[(int)kind].category;
			string action = AccumulateKeyInfos[(int)kind].action;
			NZLogBucket.AccumulateValue(category, action, label, 1L, delegate(NZResult result)
			{
				if (!result.isSuccess)
				{
					RsDebug.LogError(eRsDebug.Valrinor, "Platform.Write_SummaryLog Failed!!! category = {0}, action = {1}", category, action);
				}
			});
		}
	}

	/// <summary>
	/// Sets the level reported with platform logs, once the platform has started.
	/// </summary>
	private void SettingPlayerLevel(int level)
	{
		if (Status == eStatus.Start || Status == eStatus.AuthLogin)
		{
			NZLogBucket.playerGameData.level = level;
		}
	}

	/// <summary>
	/// Does nothing when no manager exists, rather than creating one through Get.
	/// </summary>
	public static void SetPlayerLevel(int level)
	{
		if (IsInstancing)
		{
			Get.SettingPlayerLevel(level);
		}
	}
}
