/*
 * A tutorial step that records a save point and can end the tutorial or jump to another step. When
 * NeedSave is set and the save point is not yet complete, it saves through the network kind's
 * request path and then updates the skip flag. Afterwards, a positive Next_StepId hands control to
 * that step whether or not a save happened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.Network;
using UnityEngine;

//------------------------------------------------------------------------------
[Serializable]
[RsTaskTitle("Save Point")]
/// <summary>
/// Save Point
/// </summary>
public class RsTask_TutorialStep_SavePoint : RsTask_TutorialStep
{
    /// <summary>
    /// When set on Valrinor, completion is recorded locally before the save request; other network
    /// kinds pass the flag to SaveTutorial.
    /// </summary>
    public bool isTutorialFinish;
    /// <summary>
    /// The step to play after this one; zero or a negative value plays nothing from here.
    /// </summary>
    public int Next_StepId;

    //--------------------------------------------------------------------------
    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        RsDebug.Log(eRsDebug.ByTed, "Tutorial Step {0} : {1}", TutorialStepId, GuiTitle());

        if (NeedSave)
        {
            if (!RsGlobalUserMgr.Get.MyData.Tutorial.CheckSavePointComplete(SavePointId))
            {
                if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
                {
                    if (isTutorialFinish)
                    {
                        // The base id is added to the user's completed list first, so
                        // CheckMainRoomComplete and FinishTutorial run with it already recorded.
                        RsGlobalUserMgr.Get.MyData.Tutorial.AddTutorialBaseComplete(TutorialBaseId);
                        RsTutorialManager.GET.CheckMainRoomComplete(TutorialBaseId);
                        RsTutorialManager.GET.FinishTutorial();
                    }

                    yield return RsTask.Get.Request(RsRequest.Req_TutorialSave(SavePointId));
                    while (!RsTutorialManager.GET.IsSaveComplete) yield return new WaitForEndOfFrame();
                }
                else
                {
                    yield return RsTask.Get.Request(RsTutorialManager.GET.SaveTutorial(TutorialBaseId, SavePointId, isTutorialFinish));
                }

                // Unlike in the reward step, the skip flag is updated only when a save was
                // actually made; if the flag is on, it stays on only when IgnoreNextSteps is set.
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
        }

        if (Next_StepId > 0) RsTutorialManager.GET.PlayNextStep(Next_StepId);

        yield return new WaitForFixedUpdate();
    }

    //--------------------------------------------------------------------------
    public string GuiTitle()
    {
        return "Save Point";
    }

    //--------------------------------------------------------------------------
    public override string GuiDesc()
    {
        return string.Format("{0}", " ");
    }
}
