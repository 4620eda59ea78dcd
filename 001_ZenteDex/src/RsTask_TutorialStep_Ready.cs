/*
 * A tutorial step that marks the tutorial as ready by setting the manager's IsTutorialReady flag,
 * then yields until the end of the frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.Network;
using UnityEngine;

//------------------------------------------------------------------------------
[Serializable]
[RsTaskTitle("Ready To Start")]
/// <summary>
/// Ready To Start
/// </summary>
public class RsTask_TutorialStep_Ready : RsTask_TutorialStep
{
    //--------------------------------------------------------------------------
    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        RsTutorialManager.GET.IsTutorialReady = true;
        yield return new WaitForEndOfFrame();
    }

    //--------------------------------------------------------------------------
    public string GuiTitle()
    {
        return "Ready To Start";
    }

    //--------------------------------------------------------------------------
    public override string GuiDesc()
    {
        // Returns a single space, so the step shows an effectively blank description.
        return string.Format("{0}", " ");
    }
}
