/*
 * Shows the player's achievements in two scroll lists: open ones in AchieveScrollView, and ones
 * whose reward has been taken in AchieveTitleScrollView, with gold, silver and bronze counts.
 * UpdateAchieveList reads the global achievement dictionary, filters and orders the entries, and
 * hands them to UpdateLayoutScrollAchieve, which splits them between the two lists and rebuilds
 * both. A completion request goes one of two ways. On Valrinor it goes through RsTask and comes
 * back through OnRes_AchieveComplete_Valrinor. On Client it goes through the Req_AchieveComplete
 * coroutine to Res_AchieveComplete. Both reply paths update the shared achievement data, open the
 * result popup and rebuild the lists. ShowTitleNamesTab must be called before the window is shown
 * to open it on the title tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

[ContextLink(typeof(ZenteDex.GameContext.CDAchievement))]
public class RsUIWindowAchievement : RsUIWindow
{
    #region Inspector
    /// <summary>
    /// 업적 목록
    /// </summary>
    public RsUILayoutScrollView AchieveScrollView;
    /// <summary>
    /// List of achievements whose reward has been taken. UpdateLayoutScrollAchieve sorts it by
    /// grade.
    /// </summary>
    public RsUILayoutScrollView AchieveTitleScrollView;
    /// <summary>
    /// Turned on only when the taken-reward list is empty.
    /// </summary>
    public UISprite Sprite_NoAchieve;
    public RsUISubState UISubState;

    /// <summary>
    /// The three count labels are rewritten on each rebuild from the taken-reward entries of each
    /// grade.
    /// </summary>
    public UILabel Label_Cnt_Gold;
    public UILabel Label_Cnt_Silver;
    public UILabel Label_Cnt_Bronze;

    public UIToggle Toggle_Achievement;
    public UIToggle Toggle_TitleNames;
    [HideInInspector]
    public int SelectAchieveTitleId;
    /// <summary>
    /// Holds the id between the Valrinor complete request and OnRes_AchieveComplete_Valrinor, because
    /// that reply path carries no id; it is reset to 0 after use.
    /// </summary>
    private int completeId_temp;

    #endregion // Inspector

    /// <summary>
    /// Cleared on each rebuild in UpdateLayoutScrollAchieve.
    /// </summary>
    [HideInInspector]
    public List<EventDelegate> eventTitleButtonChange = new List<EventDelegate>();
    /// <summary>
    /// Draw data for the open-achievement list. It is cleared and refilled by
    /// UpdateLayoutScrollAchieve.
    /// </summary>
    private List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
    /// <summary>
    /// Draw data for the title list. It holds only RsUILayoutTitleNameSlot.ItemSlotData, which
    /// EventExecuteTitleButtonChange casts back.
    /// </summary>
    private List<RsUILayoutItem.DrawData> ItemDatasTitle = new List<RsUILayoutItem.DrawData>();


    /// <summary>
    /// Grade counts reset to zero at the start of each rebuild.
    /// </summary>
    private int cnt_gold = 0;
    private int cnt_sliver = 0;
    private int cnt_bronze = 0;

    #region Methods

    /// <summary>
    /// Set by ShowTitleNamesTab, read in OnShowAfter to pick the starting tab, and cleared in
    /// OnHideBefore.
    /// </summary>
    private bool showTitleTabFirst = false;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        // Starts the selection from the title the profile currently uses.
        SelectAchieveTitleId = RsGlobalUserMgr.Get.MyData.Profile.TitleID;
        RsDebug.Log(eRsDebug.ByTed, "My Title : {0}, {1}", RsGlobalUserMgr.Get.MyData.Profile.Title, SelectAchieveTitleId);
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        // The tab toggles are switched before the lists are filled, so the title tab is active
        // when the window opens.
        if (showTitleTabFirst)
        {
            Toggle_Achievement.Set(false);
            Toggle_TitleNames.Set(true);
        }

        UpdateAchieveList();
    }

    private IEnumerator Req_AchieveCheck(int achieveId)
    {
        // The wait window stays up until the request yields back.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        REQ_ACHIEVEMENT_CHECK req = new REQ_ACHIEVEMENT_CHECK();
        req.Achive_ID = achieveId;
        yield return RsNetwork.Get.Request<RES_ACHIEVEMENT_CHECK>(req,
                    new RsCommandEvent<RES_ACHIEVEMENT_CHECK, EventArgs>(Res_AchieveCheck), 0.0f);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// On a failed result it returns NextExecute. On success it returns PassThrough, and nothing
    /// else is done with the response.
    /// </summary>
    public eCommonResponse Res_AchieveCheck(Ref_CmdResult cmdResult, RES_ACHIEVEMENT_CHECK res, EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        return eCommonResponse.PassThrough;
    }

    public void SetAchieveComplete(int achieveID)
    {
        // Only the Valrinor and Client network kinds send a request. Any other kind does nothing.
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            completeId_temp = achieveID;
            // Only the Valrinor path records completeId_temp; its reply is handled in
            // OnRes_AchieveComplete_Valrinor.
            RsTask.Get.Request(RsRequest.Req_AchieveComplete(achieveID), 100, 0);
        }
        else if (RsNetwork.Get.Kind == eRsNetworkKind.Client)
        {
            // The Client path carries the id in the request, and Res_AchieveComplete reads it back
            // from res.CompleteID.
            RsTask.Get.Request(Req_AchieveComplete(achieveID), 100, 0);
        }
    }

    /// <summary>
    /// Finishes a Valrinor completion for the id stored in completeId_temp. If that id is not in
    /// the dictionary, nothing changes and completeId_temp keeps its value. This path sets
    /// StepInfo.IsComplete itself, because it gets no changed-achievement data from the reply.
    /// </summary>
    public void OnRes_AchieveComplete_Valrinor()
    {
        CDAchievementInfo cdAchivementInfo;
        if (RsGlobalUserMgr.Get.MyData.Achievement.AchievementInfoDict.TryGetValue(completeId_temp, out cdAchivementInfo))
        {
            // Moves the entry from completable to rewarded. On the next rebuild this takes it out
            // of the open list and into the title list.
            cdAchivementInfo.IsEnableComplete = false;
            cdAchivementInfo.RewardComplete = true;
            cdAchivementInfo.StepInfo.IsComplete = true;

            // The popup is given the id before it is shown.
            RsUIMode.WindowAchievementResult.SetResultPopup(completeId_temp);
            RsUIWindow.ShowWindow(RsUIMode.WindowAchievementResult);

            UpdateAchieveList();

            completeId_temp = 0;
        }
    }

    /// <summary>
    /// Client-side completion request. The wait window covers the round trip, and the reply is
    /// handled in Res_AchieveComplete.
    /// </summary>
    private IEnumerator Req_AchieveComplete(int achieveID)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
        REQ_ACHIEVEMENT_COMPLETE req = new REQ_ACHIEVEMENT_COMPLETE();
        req.Achive_ID = achieveID;
        yield return RsNetwork.Get.Request<RES_ACHIEVEMENT_COMPLETE>(req,
                    new RsCommandEvent<RES_ACHIEVEMENT_COMPLETE, EventArgs>(Res_AchieveComplete), 0.0f);
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }
    /// <summary>
    /// On failure it returns NextExecute without touching local data. On success it marks the entry
    /// rewarded, applies the profile, level, inventory and changed achievements from the reply,
    /// opens the result popup and rebuilds the lists.
    /// </summary>
    public eCommonResponse Res_AchieveComplete(Ref_CmdResult cmdResult, RES_ACHIEVEMENT_COMPLETE res, EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        CDAchievementInfo cdAchivementInfo;
        if (RsGlobalUserMgr.Get.MyData.Achievement.AchievementInfoDict.TryGetValue(res.CompleteID, out cdAchivementInfo))
        {
            cdAchivementInfo.IsEnableComplete = false;
            cdAchivementInfo.RewardComplete = true;
        }
        // 보상 적용
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.Profile);
        // Inventory changes are applied together with the post box.
        RsGlobalUserMgr.Get.MyData.LevelInfo.SetByDB(res.LevelInfo);
        RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.InventoryModifiedInfo, RsGlobalUserMgr.Get.MyData.PostBox);
        // Changed achievements are merged after the local flags are set, so values from the server
        // overwrite them for any id they share.
        RsGlobalUserMgr.Get.MyData.Achievement.SetAchievementInfo(res.ChangeAchievementDict, false);

        // 결과 팝업 처리
        RsUIMode.WindowAchievementResult.SetResultPopup(res.CompleteID);
        RsUIWindow.ShowWindow(RsUIMode.WindowAchievementResult);

        UpdateAchieveList();
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// 사용할 업적타이틀
    /// id가 0이면 미사용
    /// </summary>
    /// <param name="achieveID"></param>
    public void SetUseAchieveTitle(int achieveID)
    {
        // The local selection changes at once, before the request's reply arrives.
        this.SelectAchieveTitleId = achieveID;

        RsTask.Get.Request(RsRequest.Req_UseAchieveTitle(achieveID), 100, 0);
    }



    /// <summary>
    /// UI 설정 갱신 처리
    /// </summary>
    public void UpdateAchieveList()
    {
        // Keyed by SortIndex, so the values come out in ascending SortIndex order. Add throws
        // ArgumentException if two shown entries share a SortIndex.
        SortedDictionary<int, CDAchievementInfo> finalAchieveDict = new SortedDictionary<int, CDAchievementInfo>();
        foreach (CDAchievementInfo info in RsGlobalUserMgr.Get.MyData.Achievement.AchievementInfoDict.Values)
        {
            // 데이터 테이블이 있을 경우만 체크
            if (info.AchievementData != null)
            {
                bool isShow = false;
                // An entry that is neither completable nor rewarded may be limited to a time
                // window. Completable or rewarded entries are always shown.
                if (!info.IsEnableComplete && !info.RewardComplete)
                {
                    if (info.mStartLimitTime > 0)
                    {
                        // Estimates the server's current time as the server time of the last
                        // packet plus the client time passed since. For example, a packet stamped
                        // 12:00:00 and 30 seconds of client time since gives 12:00:30.
                        DateTime curTime = RsNetwork.PacketRecvServerTime + (RsTimeSystem.UtcNow - RsNetwork.PacketRecvClientTime);
                        DateTime startTime = RsUtil.UnixTimeStampToDateTime(info.mStartLimitTime);
                        DateTime endTime = RsUtil.UnixTimeStampToDateTime(info.mEndLimitTime);
                        // 시간 체크
                        if (curTime >= startTime && curTime <= endTime)
                        {
                            isShow = true;
                        }
                        else
                        {
                            isShow = false;
                        }
                    }
                    else
                    {
                        // A start time of 0 or less means the entry has no time limit.
                        isShow = true;
                    }
                }
                else
                {
                    // 완료 가능 또는 완료 했으면 보여준다.
                    isShow = true;
                }

                if (isShow)
                {
                    finalAchieveDict.Add(info.AchievementData.SortIndex, info);
                }
            }
        }

        // The lists are rebuilt before the two event passes below run over the new data.
        UpdateLayoutScrollAchieve(new List<CDAchievementInfo>(finalAchieveDict.Values));

        EventExecuteUpdateInfo();
        EventExecuteTitleButtonChange();
    }

    /// <summary>
    /// Orders the entries as completable first, then non-secret entries with progress (highest
    /// percentage first), then non-secret entries without progress, then secret ones. Each entry
    /// lands in exactly one group. Rewarded entries are then moved to the title list, and the rest
    /// fill the open list. Nothing is done if the scroll view or the input is null.
    /// </summary>
    public void UpdateLayoutScrollAchieve(List<CDAchievementInfo> DisplayItems)
    {
        if (AchieveScrollView != null && DisplayItems != null)
        {
            cnt_gold = 0;
            cnt_sliver = 0;
            cnt_bronze = 0;

            eventTitleButtonChange.Clear();

            List<CDAchievementInfo> sortItems = new List<CDAchievementInfo>();
            List<CDAchievementInfo> sortItemsProgresses = new List<CDAchievementInfo>();
            List<CDAchievementInfo> sortItemsNoProgresses = new List<CDAchievementInfo>();

            // 1. 보상 수령 가능한 아이템
            for (int i = 0; i < DisplayItems.Count; i++)
            {
                // Completable entries go first, whether or not they are secret.
                if (DisplayItems[i].IsEnableComplete)
                {
                    RsDebug.Log(eRsDebug.ByTed, DisplayItems[i].ToString());
                    sortItems.Add(DisplayItems[i]);
                }
            }
            // 3. 시크릿이 아닌 것들 중에 달성한 건수 있는 것
            for (int i = 0; i < DisplayItems.Count; i++)
            {
                // A non-secret entry with ProgressValue above 0 counts as in progress. Zero or
                // less counts as no progress.
                if (!DisplayItems[i].AchievementData.IsSecret && !DisplayItems[i].IsEnableComplete)
                {
                    if (DisplayItems[i].ProgressValue > 0)
                    {
                        sortItemsProgresses.Add(DisplayItems[i]);
                    }
                    else
                    {
                        sortItemsNoProgresses.Add(DisplayItems[i]);
                    }
                }
            }

            // % 순으고 정렬
            sortItemsProgresses.Sort((left, right) =>
            {
                // Each entry is ranked by ProgressValue / CompleteValue as a percentage, highest
                // first. For example, 3 of 4 (75) comes before 1 of 4 (25).
                float persentL = (left.ProgressValue / left.CompleteValue) * 100f;
                float persentR = (right.ProgressValue / right.CompleteValue) * 100f;

                if (persentL > persentR)
                {
                    return -1;
                }
                else if (persentL < persentR)
                {
                    return 1;
                }

                return 0;
            });

            for (int i = 0; i < sortItemsProgresses.Count; i++)
            {
                sortItems.Add(sortItemsProgresses[i]);
            }

            for (int i = 0; i < sortItemsNoProgresses.Count; i++)
            {
                sortItems.Add(sortItemsNoProgresses[i]);
            }

            // 4. 시크릿 이면서 완료 하지 못한 것
            for (int i = 0; i < DisplayItems.Count; i++)
            {
                CDAchievementInfo achieveInfo = DisplayItems[i];
                // Secret entries that are not completable go last, in the order given to this
                // method.
                if (achieveInfo.AchievementData.IsSecret && !achieveInfo.IsEnableComplete)
                {
                    sortItems.Add(achieveInfo);
                }
            }

            // 리스트 데이터 제작
            ItemDatas.Clear();
            ItemDatasTitle.Clear();
            List<CDAchievementInfo> satisfaciionItems = new List<CDAchievementInfo>();

            for (int i = 0; i < sortItems.Count; i++)
            {
                CDAchievementInfo achieveInfo = sortItems[i];

                // Rewarded entries leave the open list here and go to the title list.
                if (achieveInfo.RewardComplete)
                {
                    satisfaciionItems.Add(achieveInfo);
                    continue;
                }
                else
                {
                    RsUILayoutAchieveMainSlot.ItemSlotData itemData = new RsUILayoutAchieveMainSlot.ItemSlotData(achieveInfo);
                    ItemDatas.Add(itemData);
                }
            }
            // 만족도 목록 소팅
            satisfaciionItems.Sort((left, right) =>
            {
                // 대성 순
                int gradeL = left.AchievementData.Grade;
                // Title entries sort by Grade, highest first. Ties sort by SortIndex, lowest
                // first.
                int gradeR = right.AchievementData.Grade;
                if (gradeL > gradeR)
                {
                    return -1;
                }
                else if (gradeL < gradeR)
                {
                    return 1;
                }
                else
                {
                    // index 순 
                    int indexL = left.AchievementData.SortIndex;
                    int indexR = right.AchievementData.SortIndex;
                    if (indexL < indexR)
                    {
                        return -1;
                    }
                    else if (indexL > indexR)
                    {
                        return 1;
                    }
                }

                return 0;
            });

            for (int i = 0; i < satisfaciionItems.Count; i++)
            {
                CDAchievementInfo achieveInfo = satisfaciionItems[i];

                // 대칭 업적 들어가 있음 (완료한)
                RsUILayoutTitleNameSlot.ItemSlotData itemData = new RsUILayoutTitleNameSlot.ItemSlotData(achieveInfo);
                ItemDatasTitle.Add(itemData);

                // Only the GOLD, SILVER and BLONZE grades are counted. Any other grade appears in
                // the list without being counted.
                if (achieveInfo.AchievementData.Grade == (int)CDAchievement.eGrade.GOLD)
                {
                    cnt_gold++;
                }
                else if (achieveInfo.AchievementData.Grade == (int)CDAchievement.eGrade.SILVER)
                {
                    cnt_sliver++;
                }
                else if (achieveInfo.AchievementData.Grade == (int)CDAchievement.eGrade.BLONZE)
                {
                    cnt_bronze++;
                }
            }

            if (ItemDatasTitle.Count > 0)
            {
                Sprite_NoAchieve.gameObject.SetActive(false);
            }
            else
            {
                Sprite_NoAchieve.gameObject.SetActive(true);
            }

            Label_Cnt_Gold.text = string.Format("{0}", cnt_gold);
            Label_Cnt_Silver.text = string.Format("{0}", cnt_sliver);
            Label_Cnt_Bronze.text = string.Format("{0}", cnt_bronze);

            // 스크롤뷰 채우기
            AchieveScrollView.AutoSettingLayout(false, ItemDatas.Count, ItemDatas);
            AchieveTitleScrollView.AutoSettingLayout(false, ItemDatasTitle.Count, ItemDatasTitle);

            // 스크롤뷰 리셋
            AchieveScrollView.SetShowPosition(Vector2.zero);
            AchieveTitleScrollView.SetShowPosition(Vector2.zero);
        }
    }

    public bool IsListOpenState()
    {
        // The open state is found by comparing the last sub-state name with the name of the
        // AchievementOpen enum value.
        if (UISubState != null && UISubState.LastSubStateName == eRsUISubState.AchievementOpen.ToString())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 선행 되어 있는지 체크(완료 된 업적인지 체크
    /// true : 선행 체크 완료
    /// false : 선행 미완료
    /// </summary>
    private bool CheckPrecedeAchieve(CDAchievementInfo item)
    {
        // 선행 체크 임시로 기준 Id 1보다 작으면 모두 선행 되도록 표시하자.
        int preAchieveId = item.AchievementData.ReqAchieveId;
        // A ReqAchieveId below 1 means the entry has no prerequisite.
        if (preAchieveId < 1)
        {
            return true;
        }

        CDAchievementInfo preInfo;
        // A prerequisite missing from the dictionary counts as not done, the same as one whose
        // step is incomplete.
        if (RsGlobalUserMgr.Get.MyData.Achievement.AchievementInfoDict.TryGetValue(preAchieveId, out preInfo))
        {
            if (preInfo.StepInfo.IsComplete)
            {
                return true;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Lets each title slot refresh whether it is the title in use, then re-lays out the title view
    /// with true as the first argument.
    /// </summary>
    public void EventExecuteTitleButtonChange()
    {
        foreach (RsUILayoutItem.DrawData drawData in ItemDatasTitle)
        {
            RsUILayoutTitleNameSlot.ItemSlotData slotData = drawData as RsUILayoutTitleNameSlot.ItemSlotData;
            slotData.CheckUsingTitle();
        }
        AchieveTitleScrollView.AutoSettingLayout(true, ItemDatasTitle.Count, ItemDatasTitle);
    }



    public void ShowTitleNamesTab()
    {
        // The title tab is chosen only if the player has at least one title. Otherwise a later
        // show opens on the achievement tab.
        if (RsGlobalUserMgr.Get.MyData.Achievement.IsHasTitle())
        {
            showTitleTabFirst = true;
        }
        else
        {
            showTitleTabFirst = false;
        }
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        showTitleTabFirst = false;

        // Fires the achievement toggle's change handlers while hiding.
        EventDelegate.Execute(Toggle_Achievement.onChange);
    }

    #endregion // Methods
}
