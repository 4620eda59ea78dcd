/*
 * Lets UI events initialize, begin, end or switch a UI mode chosen by name in the inspector. Awake
 * converts modeName to an eRsUIMode once, so later changes to modeName have no effect. Each public
 * method runs its Do_ counterpart at once or, when WaitSeconds is positive, later through Invoke
 * by method name. BeginMode and SecondMode reject the None mode and also stop when the window
 * manager reports limit options for the mode. InitMode, EndMode and ForceEndMode run without those
 * checks.
 */
using UnityEngine;

using ZenteDex;
using ZenteDex.GameData;

public class RsUIModeHandler : MonoBehaviour
{
    public string modeName = "None";
    protected eRsUIMode mode;
    
    public float WaitSeconds = 0;
    

    public void Awake()
    {
        // Replacing an empty or null name keeps the enum lookup from receiving an empty string.
        if (string.IsNullOrEmpty(modeName)) modeName = "None";
        
        mode = RsUIUtils.eRsUIMode_GetValue(modeName);
    }
    
    public void InitMode ()
    {
        if (WaitSeconds <= 0) {
            Do_InitMode();
        }
        else {
            Invoke( "Do_InitMode", WaitSeconds );
        }
    }
    
    /// <summary>
    /// InitMode is the only path that calls Init, and it does so before beginning the same mode.
    /// </summary>
    protected void Do_InitMode ()
    {
        RsUIMode.Init( mode );
        RsUIMode.Begin( mode, RsUIMode.eOption.useWindowTask );
    }

    public void BeginMode()
    {
        if (mode == eRsUIMode.None) {
            RsDebug.LogWarning( eRsDebug.UI, "RsUIModeHandler.BeginMode Failed. [ mode = {0} ]", mode );
            return;
        }
        
        //윈도우를 끌 수 있는 조건이 1개 이상일 때 ( IsCheckLimitOption == True  )
        //뒤로가기 버튼을 제어해준다
        if (RsUIGlobalWindowMgr.Get.IsCheckLimitOption(mode)) {
            // When limit options apply, no mode change is made, and this is logged as a normal
            // message rather than a warning.
            RsDebug.Log( eRsDebug.UI, "RsUIModeHandler.BeginMode [ IsCheckLimitOption = true. mode = {0} ]", mode );
            return;
        }
        
        if (WaitSeconds <= 0) {
            Do_BeginMode();
        }
        else {
            Invoke( "Do_BeginMode", WaitSeconds );
        }
    }
    
    protected void Do_BeginMode ()
    {
        RsUIMode.Begin( mode, RsUIMode.eOption.useWindowTask );
    }
    
    public void EndMode ()
    {
        if (WaitSeconds <= 0) {
            Do_EndMode();
        }
        else {
            Invoke( "Do_EndMode", WaitSeconds );
        }
    }
    
    protected void Do_EndMode ()
    {
        RsUIMode.End( mode, RsUIMode.eOption.useWindowTask );
    }
    
    public void ForceEndMode ()
    {
        if (WaitSeconds <= 0) {
            Do_ForceEndMode();
        }
        else {
            Invoke( "Do_ForceEndMode", WaitSeconds );
        }
    }
    
    protected void Do_ForceEndMode ()
    {
        // ForceEnd takes no mode, so this path does not depend on modeName or on the parsed mode.
        RsUIMode.ForceEnd();
    }

    public void SecondMode() {
        if (mode == eRsUIMode.None) {
            RsDebug.LogWarning( eRsDebug.UI, "RsUIModeHandler.SecondMode Failed. [ mode = {0} ]", mode );
            return;
        }
        
        //윈도우를 끌 수 있는 조건이 1개 이상일 때 ( IsCheckLimitOption == True  )
        //뒤로가기 버튼을 제어해준다
        if (RsUIGlobalWindowMgr.Get.IsCheckLimitOption(mode)) {
            RsDebug.Log( eRsDebug.UI, "RsUIModeHandler.SecondMode [ IsCheckLimitOption = true. mode = {0} ]", mode );
            return;
        }
        
        if (WaitSeconds <= 0) {
            Do_SecondMode();
        }
        else {
            Invoke( "Do_SecondMode", WaitSeconds );
        }
        
        
    }

    protected void Do_SecondMode ()
    {
        // Uses the same window-task option as Begin and End.
        RsUIMode.SecondMode( mode, RsUIMode.eOption.useWindowTask );
    }
}
