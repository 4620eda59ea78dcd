/*
 * A tutorial step that grants a reward item and can record a save point. It copies ShowResultPopup
 * to the manager and requests the reward on network kinds other than Valrinor. When NeedSave is
 * set and the save point is not yet complete, it saves progress through the request path for the
 * current network kind. It finishes on the next fixed update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.Network;
using UnityEngine;

//------------------------------------------------------------------------------
[Serializable]
[RsTaskTitle("보상 아이템 지급")]
/// <summary>
/// 보상 아이템 지급
/// </summary>
public class RsTask_TutorialStep_RewardItem : RsTask_TutorialStep
{
        /*--------------------------------------------------------------------------
            Data
        --------------------------------------------------------------------------*/
    public int Reward_Id;
    public int SelectIndex;
    
    public bool ShowResultPopup = true;


    //--------------------------------------------------------------------------
    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        RsDebug.Log(eRsDebug.ByTed, "Tutorial Step {0} : {1}", TutorialStepId, GuiTitle());

        // The popup setting is copied before the reward request, so the manager already holds it
        // while the request runs.
        RsTutorialManager.GET.ShowResultPopup = ShowResultPopup;

        // On the Valrinor network kind no reward request is sent from this step.
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
        }
        else
        {
            yield return RsTask.Get.Request(RsTutorialManager.GET.RequestRewardItem(Reward_Id));
        }

        if (NeedSave)
        {
            // A save point that the user's data already marks complete is not saved again.
            if (!RsGlobalUserMgr.Get.MyData.Tutorial.CheckSavePointComplete(SavePointId))
            {
                if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
                {
                    // Valrinor saves report completion through IsSaveComplete, so the step polls it
                    // every frame and stalls if it never becomes true.
                    yield return RsTask.Get.Request(RsRequest.Req_TutorialSave(SavePointId));
                    while (!RsTutorialManager.GET.IsSaveComplete) yield return new WaitForEndOfFrame();
                }
                else
                {
                    // A reward step never marks the tutorial finished, so the finish argument is
                    // false.
                    yield return RsTask.Get.Request(RsTutorialManager.GET.SaveTutorial(TutorialBaseId, SavePointId, false));
                }
            }

            // The skip flag changes only while it is on: it stays on if IgnoreNextSteps is set and
            // is cleared otherwise. Here this runs whenever NeedSave is set, even when the save
            // was skipped as already complete.
            if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
            {
                if (IgnoreNextSteps)
                {
                    RsTutorialManager.GET.ignoreUntilNextSavePoint = true;
                }
                else
                {
                    RsTutorialManager.GET.ignoreUntilNextSavePoint = false;
                }
            }
        }

        yield return new WaitForFixedUpdate();
    }

    //--------------------------------------------------------------------------
    public string GuiTitle()
    {
        return "보상 아이템 지급";
    }

    //--------------------------------------------------------------------------
    public override string GuiDesc()
    {
        return string.Format("{0}", " ");
    }
}
