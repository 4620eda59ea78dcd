/*
 * A tutorial step that shows or hides an NPC speech bubble. Unless the manager is skipping to the
 * next save point, it does one of two things, chosen by TalkType. It either closes both talk
 * windows, or shows Message, either as an NPC talk popup placed at the NPC's talk button or as a
 * comment balloon window tied to NPCId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.Network;
using UnityEngine;

//------------------------------------------------------------------------------
[Serializable]
[RsTaskTitle("말풍선 출력")]
/// <summary>
/// 말풍선 출력
/// </summary>
public class RsTask_TutorialStep_Talk : RsTask_TutorialStep
{
    /// <summary>
    /// When true, the step closes the talk popup and the comment window, waits half a second, and
    /// shows nothing.
    /// </summary>
    public bool isStop;

    public int NPCId;
    public string NPCName = string.Empty;

    public TTalkType TalkType;
    public string Message = string.Empty;
    public float DisplayTime;
    public float offset_Y;
    public int SelectIndex;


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
            RsDebug.Log(eRsDebug.ByTed, "  ㄴ Message : {0}", Message);

            if (!isStop)
            {
                if (TalkType == TTalkType.Normal_Talk)
                {
                    RsNPCAICtrl NPCCtrl;
                    // NPCId must be a key of the manager's TutorialNPCList; otherwise an error is
                    // logged and no bubble appears.
                    if (RsTutorialManager.GET.TutorialNPCList.TryGetValue(NPCId, out NPCCtrl))
                    {
                        // The serialized NPCName is overwritten with the controller's name each
                        // time the step runs.
                        NPCName = NPCCtrl.NPCName;
                        // An empty Message shows nothing but still updates NPCName.
                        if (Message != string.Empty)
                        {
                            RsUIMode.WindowPopupNPCTalk.TalkArrive(NPCName, Message, NPCCtrl.CalcWorldToNgui(NPCCtrl.TalkBtnPos));
                        }
                    }
                    else
                    {
                        RsDebug.LogError(eRsDebug.ByTed, "NPC AI Ctrl is Null");
                    }
                }
                else if (TalkType == TTalkType.UI_Ballon)
                {
                    RsUIMode.WindowTutorialComment.SetOffsetY(offset_Y);
                    RsUIMode.WindowTutorialComment.SetNPCObject(NPCId);
                    ZenteDex.GameContext.CDTutorial.Get.Comment = Message;
                    // The comment object is switched off before ShowWindow and on again after it,
                    // so Unity sends its components a fresh enable once the offset, the NPC and
                    // the comment text are set.
                    RsUIMode.WindowTutorialComment.gameObject.SetActive(false);
                    RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Popup_NPC_Comment, true);
                    RsUIMode.WindowTutorialComment.gameObject.SetActive(true);
                }
            }
            else
            {
                RsUIMode.WindowPopupNPCTalk.Close();
                RsUIMode.WindowTutorialComment.Close();
                yield return new WaitForSeconds(0.5f);
            }

            yield return new WaitForEndOfFrame();
        }
    }

    //--------------------------------------------------------------------------
    public string GuiTitle()
    {
        return "말풍선 출력";
    }

    //--------------------------------------------------------------------------
    public override string GuiDesc()
    {
        return string.Format("{0}", " ");
    }
}
