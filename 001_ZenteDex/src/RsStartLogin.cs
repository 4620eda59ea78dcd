/*
 * Login scene entry. Awake initializes the AppsFlyer SDK and requests conversion data, initializes
 * global UI, opens the login window on LoginCamera at the logo sub-state, and clears local
 * notifications. Start then sets the global game status to Login.
 */
using UnityEngine;

public class RsStartLogin : RsStartBase
{
    public Camera LoginCamera;
    public RsUIWindowPrefab LoginWindowPrefab;
    RsUIWindowLoginMain LoginWindow;

    public override void Awake()
    {
        base.Awake();

        string devKey = "YOUR_APPSFLYER_DEV_KEY";
        AppsFlyer.init(devKey);
        AppsFlyer.setAppID("com.example.app");

        AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");

        RsUIGlobalCommon.Get.Init();

        if (LoginCamera != null)
        {
            // With no LoginCamera, no window is created, so LoginWindow stays null and both errors
            // are logged.
            LoginWindow = LoginWindowPrefab.GetWindow<RsUIWindowLoginMain>(LoginCamera);
            RsUIWindow.ShowWindow(LoginWindow);
        }
        else
            RsDebug.LogError(eRsDebug.Critical, "Login Camera is null");

        if (LoginWindow == null)
            RsDebug.LogError(eRsDebug.Critical, "Login Window is null");
        else
            LoginWindow.SetSubState(eRsUISubState.Login_Logo);

        // 로그인 화면에 진입시 로컬알림을 초기화 시켜준다.
        RsLocalNotificationMgr.Get.RemoveNotificationAll();
    }

    public void Start()
    {
        RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.Login;
    }
}
