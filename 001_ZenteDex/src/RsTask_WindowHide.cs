/*
 * Closes a set of UI windows through the global window manager and can wait for their hide
 * animations. The types come from the constructor's list, unless WindowTypeName is set and
 * resolves to a non-zero enum value; that single type then replaces the list for this and later
 * runs. Each listed type the manager holds is closed, and the longest hide duration among them
 * sets the wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RsTaskTitle("윈도우 닫기")]
[Serializable]
public class RsTask_WindowHide : RsTask_Base, ITaskTutorial
{
	private eRsWindowType[]	 m_WindowTypes;
	private bool			 m_IsWaitAnimationComplete;
	public string WindowTypeName;
	
	public RsTask_WindowHide() {}
	public RsTask_WindowHide( int amount, bool waitAnimationComplete, params eRsWindowType[] winTypes )
	{
		m_MyTaskAmount = amount;
		m_WindowTypes = winTypes;
		m_IsWaitAnimationComplete = waitAnimationComplete;
	}
	
	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		
		if(!string.IsNullOrEmpty(WindowTypeName))
		{
			// Zero from the lookup is treated as no match, which leaves the constructor's list in
			// place.
			eRsWindowType windowType = RsUIUtils.eRsWindowType_GetValue( WindowTypeName );	
			if ( windowType != 0 )
			{
				m_WindowTypes = new eRsWindowType[] { windowType };		
			}
		}
		
		float startTime = RealTime.time;
		if ( null != m_WindowTypes )
		{
			float durationMax = 0f;
			for ( int i=0 ; i<m_WindowTypes.Length ; ++i )
			{
				if ( RsUIGlobalWindowMgr.Get.IsHaveWindow( m_WindowTypes[i] ) )
				{
					RsUIWindow window = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindow>( m_WindowTypes[i] );
					durationMax = Mathf.Max( durationMax, window.WidgetHideActionTotalDuration );
					RsUIWindow.CloseWindow( window );
				}
			}
			
			// Example: closing windows with 0.3 s and 0.5 s hide actions waits 0.5 s; with the
			// flag off the task ends after one frame.
			if ( durationMax > 0f && m_IsWaitAnimationComplete )
			{
				yield return new WaitForSeconds( durationMax );
			}
		}
		
		yield return null;
	}
	
	public override string DebugString()
	{
		string paramStr = string.Empty;
		foreach ( eRsWindowType type in m_WindowTypes )
		{
			if ( paramStr.Length > 0 ) { paramStr += ", "; }
			paramStr += type.ToString();
		}
		return string.Format( "RsTask_WindowHide(), WindowType={0}", paramStr );
	}

	public string GuiTitle()
	{
		return "윈도우 닫기";
	}
	
	public string GuiDesc()
	{
		return string.Format( "{0} 윈도우 닫기", RsUIUtils.eRsWindowType_GetValue(WindowTypeName) );
	}
}
