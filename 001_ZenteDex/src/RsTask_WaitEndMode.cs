/*
 * Holds a task's coroutine frame by frame while RsUIMode.Current is Craft_Result, then yields one
 * more frame; the mode passed to the constructor only supplies the name DebugString prints.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RsTask_WaitEndMode : RsTask_Base
{
	private string m_Name;
	private eRsUIMode m_CurrentMode;

	public RsTask_WaitEndMode(eRsUIMode CurrentMode)
	{
        m_Name          = CurrentMode.ToString();
        m_CurrentMode   = CurrentMode;
	}
	
	public override IEnumerator _DoTask(RsProgressPrint print)
	{
        while (RsUIMode.Current == eRsUIMode.Craft_Result)
        {
            yield return null;
        }

		yield return null;
	}

	public override string DebugString()
	{
		return string.Format( "RsTask_WaitEndMode() = {0}", m_Name );
	}
}
