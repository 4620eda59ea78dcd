/*
 * Waits frame by frame until the tutorial manager reports ready, then destroys the prologue
 * through RsPrologueMgr.SafeDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using ZenteDex;

/// <summary>
/// 프로로그 컷씬 종료
/// </summary>
public class RsTask_EndPrologue : RsTask_Base
{
	public RsTask_EndPrologue() {}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		while (!RsTutorialManager.GET.IsTutorialReady)
			yield return true;

		RsPrologueMgr.SafeDestroy();
	}
}
