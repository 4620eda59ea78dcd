/*
 * A tutorial step that opens or closes one UI mode or global window, named by string, unless the
 * manager's ignoreUntilNextSavePoint flag is set; in that case it changes no UI and only waits a
 * frame. Before the open or close, it can prepare the market window for two market tutorial
 * windows, and it can re-enable clicks for full-screen guides. After changing the UI, the step
 * holds the tutorial for one second before it finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.Network;
using UnityEngine;

//------------------------------------------------------------------------------
[Serializable]
[RsTaskTitle("UI 열기 닫기")]
/// <summary>
/// UI 열기 닫기
/// </summary>
public class RsTask_TutorialStep_OpenUI : RsTask_TutorialStep
{
    /*--------------------------------------------------------------------------
        Data
    --------------------------------------------------------------------------*/
    public bool CloseWindow;
    /// <summary>
    /// When true, the step clears the manager's IsStopClick flag before it opens or closes
    /// anything.
    /// </summary>
    public bool IsFullScreenGuide;

    /// <summary>
    /// Chooses whether Target_UI_Mode_Str or Target_UI_Window_Str is used; with any other TUIType
    /// value the step neither opens nor closes anything.
    /// </summary>
    public TUIType Target_UI_Type;
    public string Target_UI_Mode_Str = string.Empty;
    public string Target_UI_Substate_Str = string.Empty;
    public string Target_UI_Window_Str = string.Empty;


    //--------------------------------------------------------------------------
    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
        {
            RsDebug.Log(eRsDebug.ByTed, "{0} / ignoreUntilNextSavePoint : {1}", GuiTitle(), RsTutorialManager.GET.ignoreUntilNextSavePoint);
            yield return new WaitForEndOfFrame();
        }
        else
        {
            RsDebug.Log(eRsDebug.ByTed, "Tutorial Step {0} : {1}", TutorialStepId, GuiTitle());
            RsDebug.Log(eRsDebug.ByTed, " ㄴ Mode : {0} / Window : {1}", Target_UI_Mode_Str, Target_UI_Window_Str);

            // Window names are compared with the enum member's name, so Target_UI_Window_Str must
            // match it exactly. This market setup runs whether or not CloseWindow is set.
            if (Target_UI_Window_Str == eRsWindowType.Market_Main_Tutorial_01.ToString())
            {
                RsUIMode.WindowMarketMain.SetMarketToggleButton(eMarketTabType.ProductSell);
                RsUIMode.WindowMarketMain.ShowMarketWindow();
            }

            if (Target_UI_Window_Str == eRsWindowType.Market_Main_Tutorial_02.ToString())
            {
                // The keyword comes from the manager, is searched, and is then cleared, so it
                // feeds only one search.
                RsUIMode.WindowMarketMain.m_SearchInput.value = RsTutorialManager.GET.Market_SearchKeyword;
                RsUIMode.WindowMarketMain.OnButton_SearchProduct();
                RsTutorialManager.GET.Market_SearchKeyword = string.Empty;
            }

            if (IsFullScreenGuide)
            {
                RsTutorialManager.GET.IsStopClick = false;
            }

            if (!CloseWindow)
            {
                if (Target_UI_Type == TUIType.UIMODE)
                {
                    RsUIMode.Begin(Target_UI_Mode_Str, RsUIMode.eOption.useWindowTask);
                }
                else if (Target_UI_Type == TUIType.UIWINDOW)
                {
                    RsUIGlobalWindowMgr.Get.ShowWindow(Target_UI_Window_Str, true);
                }
            }
            else
            {
                if (Target_UI_Type == TUIType.UIMODE)
                {
                    RsUIMode.End(Target_UI_Mode_Str, RsUIMode.eOption.useWindowTask);
                }
                else if (Target_UI_Type == TUIType.UIWINDOW)
                {
                    RsUIGlobalWindowMgr.Get.ShowWindow(Target_UI_Window_Str, false);
                }
            }

            yield return new WaitForSeconds(1f);
        }
    }

    //--------------------------------------------------------------------------
    public string GuiTitle()
    {
        return "UI 열기 닫기";
    }

    //--------------------------------------------------------------------------
    public override string GuiDesc()
    {
        return string.Format("{0}", " ");
    }
}
