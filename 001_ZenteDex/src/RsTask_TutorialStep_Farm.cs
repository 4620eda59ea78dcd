/*
 * Tutorial step that gives RsTutorialManager the farm tile positions, sets CheckFarms, and then
 * yields every frame until the manager reports SetFarmsComplete. The step only publishes the
 * coordinates and waits for the flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using ZenteDex.Network;
using ZenteDex.GameContext;

[System.Serializable]
[RsTaskTitleAttribute("밭 구입 및 배치")]
public class RsTask_TutorialStep_Farm : RsTask_TutorialStep
{
    public List<TileCoord> FarmPositions = new List<TileCoord>();

    override public IEnumerator _DoTask(RsProgressPrint print)
    {
        if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
        {
            RsDebug.Log(eRsDebug.ByTed, "{0} / ignoreUntilNextSavePoint : {1}", GuiTitle(), RsTutorialManager.GET.ignoreUntilNextSavePoint);
            yield return new WaitForEndOfFrame();
            yield break;
        }

        RsDebug.Log(eRsDebug.ByTed, "Tutorial Step {0} : {1}", TutorialStepId, GuiTitle());
        // Assigns the list reference, not a copy, so the manager and this step share the same List
        // instance.
        RsTutorialManager.GET.farmsCoords = FarmPositions;
        RsTutorialManager.GET.CheckFarms = true;

        // There is no timeout. If SetFarmsComplete never becomes true, the step waits
        // indefinitely.
        while (!RsTutorialManager.GET.SetFarmsComplete)
        {
            yield return null;
        }

        RsDebug.Log(eRsDebug.ByTed, "==== Buy Farm is Complete ===");
        yield break;
    }


    private void ShowArrow(TileCoord coord)
    {
    }


    public string GuiTitle()
    {
        return "밭 구입 및 배치";
    }
    public override string GuiDesc()
    {
        return string.Format("{0}", " ");
    }
}
