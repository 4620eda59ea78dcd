/*
 * Opens a set of UI windows through the global window manager and can wait for their show
 * animations. WindowTypeName, when set and resolving to a non-zero enum value, replaces the
 * constructor's list with that one type. Unlike the hide task, every listed type is fetched and
 * shown without first asking the manager whether it holds the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RsTaskTitle("윈도우 열기")]
[Serializable]
public class RsTask_WindowShow : RsTask_Base, ITaskTutorial
{
	private eRsWindowType[]	 m_WindowTypes;
	private bool			 m_IsWaitAnimationComplete;
	public string WindowTypeName;
	
	public RsTask_WindowShow() {}
	public RsTask_WindowShow( int amount, bool waitAnimationComplete, params eRsWindowType[] winTypes )
	{
		m_MyTaskAmount = amount;
		m_WindowTypes = winTypes;
		m_IsWaitAnimationComplete = waitAnimationComplete;
	}
	
	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		if(!string.IsNullOrEmpty(WindowTypeName))
		{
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
				RsUIWindow window = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindow>( m_WindowTypes[i] );
				// The wait is the longest show duration among the windows, and it only happens
				// when that is positive and waiting was requested.
				durationMax = Mathf.Max( durationMax, window.WidgetShowActionTotalDuration );
				RsUIWindow.ShowWindow( window );
			}
			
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
		
		return string.Format( "RsTask_WindowShow(), WindowType={0}", paramStr );
	}
	
	public string GuiDesc()
	{
		return string.Format("{0} 윈도우 열기",RsUIUtils.eRsWindowType_GetValue(WindowTypeName));
	}
}
