/*
 * Forwards show, hide and toggle requests to the global window manager, either for the window
 * named in windowName or for the nearest RsUIWindow on this object or above it. Each public method
 * acts at once, or, when WaitSeconds is positive, schedules its protected Do_ counterpart through
 * Invoke, which finds the method by its name string. CustomSubState is passed along with every
 * request. Only CurrentType_Show and CurrentType_Toggle check the manager's limit option, and they
 * check it when the request is made, not when a delayed call runs.
 */
#pragma warning disable 0219

using System;
using UnityEngine;

using eRsWindowOptions = RsUIWindow.eRsWindowOptions;

/// <summary>
/// Window Open, Close Behavior.
/// </summary>
public class RsUIWindowHandler : MonoBehaviour
{
	public float WaitSeconds = 0f;

	[HideInInspector]
	public string windowName = String.Empty;
	
	public string CustomSubState = String.Empty;

	/// <summary>
	/// Show the Current chosen window.
	/// </summary>
	public void CurrentType_Show()
	{
		eRsWindowType windowType = RsUIUtils.eRsWindowType_GetValue( windowName );

		// When IsInstancing is false the limit check is skipped and the show still goes ahead.
		if ( RsUIGlobalWindowMgr.IsInstancing == true && RsUIGlobalWindowMgr.Get.IsCheckLimitOption( windowType ) ) {
			RsDebug.Log(eRsDebug.UI, "RsUIWindowHandler.CurrentType_Show [ IsCheckLimitOption = true. windowType = {0} ]", windowType);
			return;
		}

		if(WaitSeconds <= 0)
			Do_CurrentType_Show();
		else
			Invoke("Do_CurrentType_Show", WaitSeconds);
	}

	protected void Do_CurrentType_Show()
	{
		RsUIGlobalWindowMgr.Get.ShowWindow(windowName, true, CustomSubState);
	}

	/// <summary>
	/// Remove the Current chosen window.
	/// </summary>
	public void CurrentType_Hide()
	{
		if(WaitSeconds <= 0)
			Do_CurrentType_Hide();
		else
			Invoke("Do_CurrentType_Hide", WaitSeconds);
	}

	protected void Do_CurrentType_Hide()
	{
		RsUIGlobalWindowMgr.Get.ShowWindow(windowName, false, CustomSubState);
	}

	/// <summary>
	/// Toggle Current Show / Hide - always may not work this.
	/// </summary>
	public void CurrentType_Toggle()
	{
		eRsWindowType windowType = RsUIUtils.eRsWindowType_GetValue(windowName);
		// The limit applies only while the window is hidden, so a toggle that would close an open
		// window is never blocked here.
		if ( !RsUIGlobalWindowMgr.Get.IsShowWindow( windowType ) && RsUIGlobalWindowMgr.Get.IsCheckLimitOption( windowType ) ) {
			RsDebug.Log(eRsDebug.UI, "RsUIWindowHandler.CurrentType_Toggle [ IsCheckLimitOption = true. windowType = {0} ]", windowType);
			return;
		}

		if(WaitSeconds <= 0)
			Do_CurrentType_Toggle();
		else
			Invoke("Do_CurrentType_Toggle", WaitSeconds);
	}

	protected void Do_CurrentType_Toggle()
	{
		RsUIGlobalWindowMgr.Get.ToggleWindow(windowName, CustomSubState);
	}

	/// <summary>
	/// Show Current window-compliant Parent Present.
	/// </summary>
	public void ParentWindow_Show()
	{
		if(WaitSeconds <= 0)
			Do_ParentWindow_Show();
		else
			Invoke("Do_ParentWindow_Show", WaitSeconds);
	}

	protected void Do_ParentWindow_Show()
	{
		// The window is looked up when the call actually runs, so after a delay it reflects the
		// hierarchy at that time; if no RsUIWindow is found, nothing happens.
		RsUIWindow window = gameObject.GetComponentInParent<RsUIWindow>();
		if(window != null)
			RsUIGlobalWindowMgr.Get.ShowWindow(window.MyWindowType, true, CustomSubState);
	}

	/// <summary>
	/// Remove Current window-compliant Parent Present.
	/// </summary>
	public void ParentWindow_Hide()
	{
		if(WaitSeconds <= 0)
			Do_ParentWindow_Hide();
		else
			Invoke("Do_ParentWindow_Hide", WaitSeconds);
	}

	protected void Do_ParentWindow_Hide()
	{
		RsUIWindow window = gameObject.GetComponentInParent<RsUIWindow>();
		if(window != null)
			RsUIGlobalWindowMgr.Get.ShowWindow(window.MyWindowType, false, CustomSubState);
	}

	/// <summary>
	/// Toggle Current window-compliant Parent Present - always may not work this
	/// </summary>
	public void ParentWindow_Toggle()
	{
		if(WaitSeconds <= 0)
			Do_ParentWindow_Toggle();
		else
			Invoke("Do_ParentWindow_Toggle", WaitSeconds);
	}

	protected void Do_ParentWindow_Toggle()
	{
		RsUIWindow window = gameObject.GetComponentInParent<RsUIWindow>();
		if(window != null)
			RsUIGlobalWindowMgr.Get.ToggleWindow(window.MyWindowType, CustomSubState);
	}
}
