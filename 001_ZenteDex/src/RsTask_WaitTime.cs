/*
 * A task whose coroutine waits Duration seconds through WaitForSeconds, so the wait follows
 * Unity's scaled game time; GuiDesc formats the same value into a display label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RsTaskTitle("잠시대기")]
[Serializable]
public class RsTask_WaitTime : RsTask_Base, ITaskTutorial
{
	public float	Duration;
	
	public RsTask_WaitTime() {}
	public RsTask_WaitTime(float duration)
	{
		Duration = duration;
	}
	
	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		yield return new WaitForSeconds(Duration);
	}
	
	public override string DebugString()
	{
		return string.Format( "RsTask_WaitTime(), FuncName={0}", Duration );
	}

	public string GuiDesc()
	{
		return string.Format( "{0}초 동안 대기", Duration );
	}
}
