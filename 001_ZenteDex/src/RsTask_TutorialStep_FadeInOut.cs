/*
 * Tutorial step that fades the screen in or out through RsUIGlobalCommon and then waits a further
 * duration seconds after the fade coroutine returns. Only FADE_OUT uses color. Any other FadeType
 * skips the fade and only waits. In ignore mode the step waits one frame and exits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[System.Serializable]
[RsTaskTitleAttribute("Fade In Out")]
public class RsTask_TutorialStep_FadeInOut : RsTask_TutorialStep
{
    public TFadeType FadeType;
    /// <summary>
    /// The default is read from RsUIGlobalCommon.Get when the object's field initializers run.
    /// </summary>
    public float duration = RsUIGlobalCommon.Get.FadeInOut_DefaultDuration;
    public Color color = Color.black;

    override public IEnumerator _DoTask(RsProgressPrint print)
    {
        if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
        {
            RsDebug.Log(eRsDebug.ByTed, "{0} / ignoreUntilNextSavePoint : {1}", GuiTitle(), RsTutorialManager.GET.ignoreUntilNextSavePoint);
            yield return new WaitForEndOfFrame();
            yield break;
        }

        RsDebug.Log(eRsDebug.ByTed, "Tutorial Step {0} : {1}", TutorialStepId, GuiTitle());
        if (FadeType == TFadeType.FADE_IN)
        {
            yield return StartCoroutine(RsUIGlobalCommon.Get._FadeIn(duration));
        }
        else if (FadeType == TFadeType.FADE_OUT)
        {
            yield return StartCoroutine(RsUIGlobalCommon.Get._FadeOut(duration, color));
        }

        // This wait starts only after the fade coroutine has finished.
        yield return new WaitForSeconds(duration);
    }

    #region GuiFunctions
    public string GuiTitle()
    {
        return "Fade In Out";
    }
    public override string GuiDesc()
    {
        return string.Format("{0}", " ");
    }
    #endregion
}
