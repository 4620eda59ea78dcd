/*
 * An abstract tutorial-step task carrying the identifiers and flags of one step. Its default
 * _DoTask waits for the end of the frame and then finishes, and each subclass supplies GuiDesc.
 */
using UnityEngine;
using System.Collections;
using EZData;
using System.Collections.Generic;

public abstract class RsTask_TutorialStep : RsTask_Base {
	public string TutorialType;
	public bool NeedSave;
	public bool IgnoreNextSteps;
	public int SavePointId_Index;
	public int TutorialBaseId;
	public int SavePointId;
	public int TutorialStepId;
	public int TutorialId;

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		yield return new WaitForEndOfFrame();
	}

	public abstract string GuiDesc();

	public void Reset()
	{
	}
}
