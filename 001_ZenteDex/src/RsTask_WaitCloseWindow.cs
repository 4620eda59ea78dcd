/*
 * Task that polls the window once per frame and finishes one frame after it stops showing.
 */
using System.Collections;
using UnityEngine;

public class RsTask_WaitCloseWindow : RsTask_Base
{
	string			m_Name;
	RsUIWindow		m_UIWindow;

	public RsTask_WaitCloseWindow(RsUIWindow UIWindow)
	{
		// Name is captured now, so DebugString needs no later access to the window.
		m_Name = UIWindow.ToString();
		m_UIWindow = UIWindow;
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		while (null != m_UIWindow && m_UIWindow.IsShowWindow)
		{
			yield return null;
		}

		yield return null;
	}

	public override string DebugString()
	{
		return string.Format("RsTask_WaitCloseWindow() = {0}", m_Name);
	}
}
