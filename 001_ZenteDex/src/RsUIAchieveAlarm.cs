/*
 * Shows achievement-obtained popups one after another and drives a count badge. Incoming ids take
 * one of three paths. If the main-room tutorial is unfinished or the tutorial is starting, they
 * are stored in TempList for CheckAlarmAfterTutorial to replay. If the current UI mode is in
 * ExModeList, they are buffered and a coroutine waits for that mode to end. Otherwise
 * SetObtainAlarm shows them after a short delay and then clears both buffers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUIAchieveAlarm : MonoBehaviour{

    /// <summary>
    /// Assigned in Awake, so the most recently awakened component is the one reached through this
    /// field.
    /// </summary>
    public static RsUIAchieveAlarm instance;
    /// <summary>
    /// Every label in the array shows the same count.
    /// </summary>
    public UILabel[] Label_Count;

    /// <summary>
    /// Ids that arrive while the popup cannot be shown; CheckAlarmAfterTutorial replays them, and
    /// SetObtainAlarm clears the list when it finishes.
    /// </summary>
    List<int> TempList = new List<int>();
    List<int> TempList_Ex = new List<int>();
    /// <summary>
    /// UI modes during which popups are postponed until the mode changes.
    /// </summary>
    List<eRsUIMode> ExModeList = new List<eRsUIMode>();

    void Awake()
    {
        instance = this;
        // Starting from zero hides all count labels until a real count is set.
        SetCount(0);

        ExModeList.Add(eRsUIMode.Craft_Loading);
        ExModeList.Add(eRsUIMode.Cut_Scene);
    }

    public void SetCount(int cnt)
    {
        for (int i = 0; i < Label_Count.Length; i++)
        {
            // Zero hides the label; any other value, negative included, is shown as text, e.g. 3
            // shows "3".
            if (cnt == 0)
            {
                Label_Count[i].gameObject.SetActive(false);
            }
            else
            {
                Label_Count[i].gameObject.SetActive(true);
                Label_Count[i].text = string.Format("{0}", cnt);
            }
        }
    }

    public void ShowObtainAlarm(List<int> idList)
    {
        //튜토리얼 진행 중 어쩔수 없이 현재 업적정보만 갱신해준다.
        if (RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom && !Constants.IsStartTutorial)
        {
            if (ExModeList.Contains(RsUIMode.Current))
            {   //제작 중일 때 업적 달성한 경우 종료 후 처리.
                foreach (var id in idList)
                {
                    TempList_Ex.Add(id);
                }
                // The coroutine gets the buffer list itself, so ids added before it starts showing
                // popups are included in the same run.
                RsTask.StartCoroutine(SetAlarmAfterUIClose(TempList_Ex));
            }
            else
            {
                RsTask.StartCoroutine(SetObtainAlarm(idList));
            }
        }
        else
        { //업적 달성 연출을 보여줄 수 없으므로 바로 갱신만 해준다.
            foreach (var id in idList)
            {
                TempList.Add(id);
            }
        }
    }

    public IEnumerator SetObtainAlarm(List<int> idList)
    {
        // Half-second pause before the first popup.
        yield return new WaitForSeconds(0.5f);
        int[] idArray = idList.ToArray();
        // Ids missing from AchievementInfoDict are skipped with no popup and no wait.
        for (int i = 0; i < idList.Count; i++)
        {
            int mId = idList[i];
            CDAchievementInfo info;
            if (RsGlobalUserMgr.Get.MyData.Achievement.AchievementInfoDict.TryGetValue(mId, out info))
            {
                RsUIWindow.ShowWindow(RsUIMode.WindowAchieveObtainPopup);
                RsUIMode.WindowAchieveObtainPopup.SetData(info);
                // The popup stays open for ObtainDelay minus 0.5 s, and a 0.5 s gap follows the
                // close, so each popup takes ObtainDelay in total, e.g. 3 s gives 2.5 s shown plus
                // 0.5 s gap.
                yield return new WaitForSeconds( RsUIMode.WindowAchieveObtainPopup.ObtainDelay - 0.5f);
                RsUIWindow.CloseWindow(RsUIMode.WindowAchieveObtainPopup);
                yield return new WaitForSeconds(0.5f);
            }
        }
        // Both buffers are cleared once every listed popup has been shown.
        TempList.Clear();
        TempList_Ex.Clear();
        yield return new WaitForEndOfFrame();

    }

    IEnumerator SetAlarmAfterUIClose(List<int> idList)
    {
        // Polls every frame until the current mode leaves the excluded list.
        while (ExModeList.Contains(RsUIMode.Current))
        { yield return true; }
        RsTask.StartCoroutine(SetObtainAlarm(idList));
        yield return new WaitForEndOfFrame();
    }

    public void CheckAlarmAfterTutorial()
    {
        // Replays the stored ids; once the tutorial is complete they take the popup path.
        ShowObtainAlarm(TempList);
    }

}
