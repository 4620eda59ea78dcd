/*
 * Tutorial step that finishes farming at once for every placed farm object whose item id is
 * TargetFarmItemID. It sends one Do_Farming_Complete request per object and then waits a single
 * frame, without yielding on those calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

[System.Serializable]
[RsTaskTitleAttribute("파밍 즉시 완료")]
public class RsTask_TutorialStep_HarvestComplete : RsTask_TutorialStep
{
    public int TargetFarmItemID;

    override public IEnumerator _DoTask(RsProgressPrint print)
    {
        if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
        {
            RsDebug.Log(eRsDebug.ByTed, "{0} / ignoreUntilNextSavePoint : {1}", GuiTitle(), RsTutorialManager.GET.ignoreUntilNextSavePoint);
            yield return new WaitForEndOfFrame();
            yield break;
        }

        RsDebug.Log(eRsDebug.ByTed, "Tutorial Step {2} : {0} , FarmId ={1}", GuiTitle(), TargetFarmItemID,TutorialStepId);
		// An empty result sends no request, and the step still waits its one frame.
		List<RsPlacementObject> targets = ObjectManager.instance.GetFarmItemById(TargetFarmItemID);
		RsDebug.Log(eRsDebug.ByTed, "Farm Object Count = {0}", targets.Count);
		foreach (RsPlacementObject item in targets)
		{
			RsRequest.Do_Farming_Complete(item);
		}

        yield return new WaitForEndOfFrame();
    }


    public string GuiTitle()
    {
        return "파밍 즉시 완료";
    }
    public override string GuiDesc()
    {
        return string.Format("{0}", " ");
    }
}
