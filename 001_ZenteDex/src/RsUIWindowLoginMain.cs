/*
 * Login screen whose buttons pick a network kind and move the global game status to the matching
 * login step.
 */
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;

public class RsUIWindowLoginMain : RsUIWindow
{
    public UIInput          InputName = null;
    public RsUISubState     SubState = null;

    public GameObject       GuestLoginButtonGroup;

	/// <summary>
	/// Set on awake and cleared on destroy only if it still points here, so destroying an older
	/// copy never clears a newer window's reference.
	/// </summary>
	private static RsUIWindowLoginMain instance;
	public static RsUIWindowLoginMain Get
	{
		get { return instance; }
	}

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        instance = this;

        RsUtil.SetActive(GuestLoginButtonGroup, false);
    }

	protected override void OnDestroyUI()
	{
		base.OnDestroyUI();

        if(instance == this)
        {
            instance = null;
        }
	}

    public void SetSubState(eRsUISubState state)
    {
        if(SubState != null)
        {
            SubState.SetState(state);
        }
    }

    public void OnButton_LoginToServer()
	{
		RsDebug.LogWarning(eRsDebug.ByDraretix, "RsUIWindowLoginMain.OnButton_LoginToServer");
		RsPlatformMgr.Get.DoPlatformStart();
    }

    public void OnButton_LoginToLocal()
    {
        RsNetwork.Get.Kind = eRsNetworkKind.Client;

        // Without an input field nothing advances. With one, the typed text becomes the user ID
        // for the local client login.
        if (InputName != null)
        {
            RsNetwork.Get.UserID = InputName.value;

            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.VersionCheck;
        }
    }

    /// <summary>
    /// The platform and guest logins both use the Valrinor network kind and differ only in the
    /// status they set.
    /// </summary>
    public void OnButton_LoginKakao()
    {
        RsNetwork.Get.Kind = eRsNetworkKind.Valrinor;

        RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.Login_Kakao;
    }

    public void OnButton_LoginGuest()
    {
        RsNetwork.Get.Kind = eRsNetworkKind.Valrinor;

        RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.Login_Device;
    }
}
