/*
 * Reads one quest's local progress record into CDQuestMain and sends the step-pass and complete
 * requests. Each request takes either the Valrinor helper path or a client request whose response
 * handler lives in this class. SetQuestInfo must come first, because it stores m_QuestId, which
 * every later lookup, button and request uses. The client handlers update the local user data from
 * the response, then either refresh the window after a step pass or call FinishQuest after
 * completion. On a failed result they return NextExecute and change nothing locally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

/// <summary>
/// 퀘스트 NPC 창: 진행 중인 퀘스트 하나의 제목, 대사, 단계(최대 3), 보상을 CDQuestMain에 채워 보여준다.
/// 단계를 재화로 넘기기와 퀘스트 완료를 보내고, 완료되면 결과 창을 띄운다.
/// </summary>
[ContextLink(typeof(CDQuestMain))]
public class RsUIWindowQuestMain : RsUIWindow
{
    /// <summary>
    /// Stays 0 until SetQuestInfo finds a progress record. An unknown quest ID leaves the previous
    /// value in place.
    /// </summary>
    private int m_QuestId = 0;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        SetContext(CDQuestMain.Get);
    }

    public void SetQuestInfo(int questId)
    {
        CDQuestInfo info = RsGlobalUserMgr.Get.MyData.Quest.GetProgressQuestInfo(questId);
        // An unknown or no-longer-running quest returns here without showing the window.
        if (info == null)
            return;

        m_QuestId = questId;
        if (info.IsNew)
        {
            // The quest is marked read locally before the read request is queued, so the window
            // does not wait for the server. No packet-wait window is shown for this request.
            RsGlobalUserMgr.Get.MyData.Quest.ReadQuest(questId);
            RsTask.Get.Request(_ReadQuest(questId));
        }

        UpdateQuestInfo();
        ShowWindow();
    }

    /// <summary>
    /// 퀘스트 NPC를 떠난다(바로가기로 이동할 때): 창을 닫는다.
    /// </summary>
    public void OutQuestNpc()
    {
        CloseWindow();
    }

    public void OnButton_Close()
    {
        CloseWindow();
    }

    /// <summary>
    /// 현재 퀘스트를 CDQuestMain에 다시 채운다. 퀘스트가 더 이상 진행 중이 아니면 창을 닫는다.
    /// </summary>
    public void UpdateQuestInfo()
    {
        CDQuestInfo info = RsGlobalUserMgr.Get.MyData.Quest.GetProgressQuestInfo(m_QuestId);
        if (info == null || info.QuestData == null)
        {
            CloseWindow();
            return;
        }

        DBC_QuestInfoTable questData = info.QuestData;
        DBC_NpcData npcData = DBC_NpcData.GetData(questData.ReqNpcId, false);
        // Character ID 200 takes the male branch for gender-checked rewards and step text. Every
        // other ID takes the default branch.
        bool isGirl = RsGlobalUserMgr.Get.MyData.Char.Char_ID != 200;

        CDQuestMain cd = CDQuestMain.Get;
        // SetReward fills an item, NPC or zone slot only while that slot's ID is still 0, so
        // DataInit runs before the three reward calls.
        cd.DataInit();
        cd.PrevQuestID = questData.ReqQuestId;
        cd.QuestTitle = questData.QuestTitle;
        cd.QuestScript = questData.QuestNpcScript;
        cd.RewDesc = questData.RewDesc;
        cd.NpcName = (npcData != null) ? npcData.NpcName : string.Empty;
        cd.NpcIconName = (npcData != null) ? npcData.NpcIcon : string.Empty;
        cd.IsEnableComplate = info.IsEnableComplete;
        cd.IsLimitTime = questData.UsePeriod;
        // Filled only for time-limited quests. For example, 27 hours, 5 minutes and 9 seconds left
        // shows as 27:05:09.
        cd.RemainTime = questData.UsePeriod ? FormatRemainTime(info.endDateTime - RsNetwork.CalculateServerNow) : string.Empty;

        // The male item ID is used only when that reward's gender check is on and the character is
        // not on the default branch.
        SetReward(questData.RewType1, questData.RewStatusValue1, (isGirl || !questData.IsGenderCheck1) ? questData.RewItemId1 : questData.RewItemId1_Male, questData.RewItemCnt1, questData.RewGfNpcId1, questData.RewGfValue1, questData.RewZoneId1);
        SetReward(questData.RewType2, questData.RewStatusValue2, (isGirl || !questData.IsGenderCheck2) ? questData.RewItemId2 : questData.RewItemId2_Male, questData.RewItemCnt2, questData.RewGfNpcId2, questData.RewGfValue2, questData.RewZoneId2);
        SetReward(questData.RewType3, questData.RewStatusValue3, (isGirl || !questData.IsGenderCheck3) ? questData.RewItemId3 : questData.RewItemId3_Male, questData.RewItemCnt3, questData.RewGfNpcId3, questData.RewGfValue3, questData.RewZoneId3);

        bool isCutScene = false;
        // The window always has three step rows. With two steps in the list, row three gets
        // IsVisible false and is skipped.
        for (int i = 0; i < 3; ++i)
        {
            CDQuestStep step = cd.GetQuestStep(i);
            CDQuestStepInfo stepInfo = (i < info.QuestStepInfoList.Count) ? info.QuestStepInfoList[i] : null;
            DBC_QuestStepTable stepData = (stepInfo != null) ? stepInfo.StepData : null;
            step.IsVisible = (stepData != null);
            if (stepData == null)
                continue;

            step.Desc = (stepData.IsGenderCheck && !isGirl) ? stepData.StepDescMale : stepData.StepDesc;
            step.ProgressValue = stepInfo.ProgressValue;
            step.ComplateValue = stepData.Value2;
            step.IsClear = stepInfo.IsComplete;
            // The pass button is offered only for a passable step that is not yet complete.
            step.IsPass = stepData.IsPass && !stepInfo.IsComplete;
            step.PassPriceValue = stepInfo.GetPassPriceValue();

            // IsCutScene becomes true if any incomplete step is a cutscene step.
            if (stepData.StepType == Ref_StepType.SHOW_CUTSCENE && !stepInfo.IsComplete)
                isCutScene = true;
        }
        cd.IsCutScene = isCutScene;

        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// A negative remaining time prints as 00:00:00. Hours are total hours and do not wrap, so 1
    /// day 2:03:04 prints as 26:03:04.
    /// </summary>
    private static string FormatRemainTime(TimeSpan remain)
    {
        if (remain < TimeSpan.Zero)
            remain = TimeSpan.Zero;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)remain.TotalHours, remain.Minutes, remain.Seconds);
    }

    /// <summary>
    /// 보상 하나를 CDQuestMain의 알맞은 칸(재화/경험치 값, 또는 비어 있는 아이템/호감도/구역 칸)에 넣는다.
    /// </summary>
    private void SetReward(Ref_RewardType rewardType, int statusValue, int itemId, int itemCnt, int gfNpcId, int gfValue, int zoneId)
    {
        CDQuestMain cd = CDQuestMain.Get;
        // EXP, GOLD, HEART and CASH overwrite their value, so a second reward of the same type
        // keeps only the last. Item, NPC and zone rewards take the first free slot of three, and a
        // fourth is dropped. Any other type is ignored.
        switch (rewardType)
        {
            case Ref_RewardType.EXP: cd.RewExp = statusValue; break;
            case Ref_RewardType.GOLD: cd.RewGold = statusValue; break;
            case Ref_RewardType.HEART: cd.RewHeart = statusValue; break;
            case Ref_RewardType.CASH: cd.RewCash = statusValue; break;
            case Ref_RewardType.ITEM:
                // An item ID of 0 leaves its slot looking free, so the next item reward lands in
                // that same slot.
                if (cd.RewItemId1 == 0) { cd.RewItemId1 = itemId; cd.RewItemCnt1 = itemCnt; }
                else if (cd.RewItemId2 == 0) { cd.RewItemId2 = itemId; cd.RewItemCnt2 = itemCnt; }
                else if (cd.RewItemId3 == 0) { cd.RewItemId3 = itemId; cd.RewItemCnt3 = itemCnt; }
                break;
            case Ref_RewardType.GOODFEELING:
                DBC_NpcData npcData = DBC_NpcData.GetData(gfNpcId, false);
                // An NPC missing from the table still fills the slot, with an empty icon name.
                string icon = (npcData != null) ? npcData.NpcIcon : string.Empty;
                if (cd.RewNpcId1 == 0) { cd.RewNpcId1 = gfNpcId; cd.RewNpcValue1 = gfValue; cd.RewNpcIcon1 = icon; }
                else if (cd.RewNpcId2 == 0) { cd.RewNpcId2 = gfNpcId; cd.RewNpcValue2 = gfValue; cd.RewNpcIcon2 = icon; }
                else if (cd.RewNpcId3 == 0) { cd.RewNpcId3 = gfNpcId; cd.RewNpcValue3 = gfValue; cd.RewNpcIcon3 = icon; }
                break;
            case Ref_RewardType.ZONE:
                if (cd.Field1 == 0) cd.Field1 = zoneId;
                else if (cd.Field2 == 0) cd.Field2 = zoneId;
                else if (cd.Field3 == 0) cd.Field3 = zoneId;
                break;
        }
    }

    #region 버튼
    /// <summary>
    /// An index outside the current step list does nothing. Otherwise the shortcut window gets the
    /// live step record and the matching display row.
    /// </summary>
    public void OnButton_StepShortcut(int stepIndex)
    {
        CDQuestStepInfo stepInfo = GetStepInfo(stepIndex);
        if (stepInfo != null)
            RsUIMode.WindowQuestStepShortcut.OpenStepShortCut(stepInfo, CDQuestMain.Get.GetQuestStep(stepIndex));
    }

    // the three step rows' shortcut buttons
    public void OnButton_StepShortcut1() { OnButton_StepShortcut(0); }
    public void OnButton_StepShortcut2() { OnButton_StepShortcut(1); }
    public void OnButton_StepShortcut3() { OnButton_StepShortcut(2); }

    /// <summary>
    /// 단계를 재화를 내고 완료한다: 값이 모자라면 알리고, 아니면 값을 묻고 보낸다.
    /// </summary>
    public void OnButton_StepPass(int stepIndex)
    {
        CDQuestStepInfo stepInfo = GetStepInfo(stepIndex);
        // A missing or already complete step is ignored.
        if (stepInfo == null || stepInfo.IsComplete)
            return;

        Ref_PriceType priceType = stepInfo.StepData.PassPriceType;
        // If the check fails, the not-enough message for that price type is shown. Otherwise the
        // player is asked with the price and the price-type name, and only an Ok answer sends the
        // request.
        if (!RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(priceType, stepInfo.GetPassPriceValue(), true))
            RsUtil.ShowNotEnoughValueMsgBox(priceType);
        else
            RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, (msgBox, result) => { if (result == Type_MessageBoxResult.Ok) SendStepPass(stepInfo); },
                stepInfo.GetPassPriceValue(), DBC_PriceType.GetData((int)priceType).Name);
    }

    private void SendStepPass(CDQuestStepInfo stepInfo)
    {
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            RsTask.Get.Request(RsRequest._CompleteQuestStepUsingMoneyReq(m_QuestId, stepInfo.StepId));
        }
        else
        {
            REQ_QUEST_STEP_COMPLETE req = new REQ_QUEST_STEP_COMPLETE();
            req.QuestID = m_QuestId;
            req.StepID = stepInfo.StepId;
            // IsPass true marks this completion as the paid pass rather than normal progress.
            req.IsPass = true;
            RsTask.Get.Request(_RequestClient<RES_QUEST_STEP_COMPLETE>(req, Res_QuestStepComplete_Client));
        }
    }

    // the three step rows' pass buttons
    public void OnButton_StepPass1() { OnButton_StepPass(0); }
    public void OnButton_StepPass2() { OnButton_StepPass(1); }
    public void OnButton_StepPass3() { OnButton_StepPass(2); }

    public void OnButton_Complete()
    {
        // Uses the flag cached by the last UpdateQuestInfo, not a fresh read of the progress
        // record.
        if (!CDQuestMain.Get.IsEnableComplate)
            return;

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            RsTask.Get.Request(RsRequest._CompleteFinishQuestReq(m_QuestId));
        }
        else
        {
            REQ_QUEST_COMPLETE req = new REQ_QUEST_COMPLETE();
            req.QuestID = m_QuestId;
            RsTask.Get.Request(_RequestClient<RES_QUEST_COMPLETE>(req, Res_QuestComplete_Client));
        }
    }

    /// <summary>
    /// Reads the progress record again on every call instead of using the display rows. It returns
    /// null for an unknown quest or an index outside 0 to count - 1.
    /// </summary>
    private CDQuestStepInfo GetStepInfo(int stepIndex)
    {
        CDQuestInfo info = RsGlobalUserMgr.Get.MyData.Quest.GetProgressQuestInfo(m_QuestId);
        if (info == null || stepIndex < 0 || stepIndex >= info.QuestStepInfoList.Count)
            return null;
        return info.QuestStepInfoList[stepIndex];
    }
    #endregion

    #region 요청
    private IEnumerator _ReadQuest(int questId)
    {
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            yield return RsRequest._ReadQuestReq(questId);
        }
        else
        {
            REQ_QUEST_CHECK req = new REQ_QUEST_CHECK();
            req.QuestID = questId;
            yield return RsNetwork.Get.Request<RES_QUEST_INFO>(req, Res_QuestCheck_Client);
        }
    }

    /// <summary>
    /// Shows the packet-wait window for the whole request and hides it once the request coroutine
    /// finishes.
    /// </summary>
    private IEnumerator _RequestClient<RES>(Req_Base req, RsCommandEvent<RES, EventArgs> handler) where RES : Res_Base
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
        yield return RsNetwork.Get.Request<RES>(req, handler);
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    private eCommonResponse Res_QuestCheck_Client(Ref_CmdResult cmdResult, RES_QUEST_INFO res, EventArgs args)
    {
        // Success and failure only change the response code; the read result updates nothing here.
        return (cmdResult == Ref_CmdResult.SUCCESS) ? eCommonResponse.PassThrough : eCommonResponse.NextExecute;
    }

    private eCommonResponse Res_QuestStepComplete_Client(Ref_CmdResult cmdResult, RES_QUEST_STEP_COMPLETE res, EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        CDUser myData = RsGlobalUserMgr.Get.MyData;
        // The price is charged locally only when the response reports a positive amount.
        if (res.PriceValue > 0)
            myData.Profile.PaymentPrice(res.PriceType, res.PriceValue);
        myData.Inventory.SetByModifiedInfo(res.InventoryModifiedInfo, myData.PostBox);
        // Inventory and price changes are applied before the refresh, so the rebuilt rows show the
        // new state.
        myData.LateUpdateInfo();

        UpdateQuestInfo();
        return eCommonResponse.PassThrough;
    }

    private eCommonResponse Res_QuestComplete_Client(Ref_CmdResult cmdResult, RES_QUEST_COMPLETE res, EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
            return eCommonResponse.NextExecute;

        CDUser myData = RsGlobalUserMgr.Get.MyData;
        // The record is read before FinishQuest removes the quest, because the result window still
        // needs it afterwards.
        CDQuestInfo info = myData.Quest.GetProgressQuestInfo(res.CompleteID);

        if (res.Profile != null)
            myData.Profile.SetByDB(res.Profile);
        if (res.LevelInfo != null)
            myData.LevelInfo.SetByDB(res.LevelInfo);
        myData.Inventory.SetByModifiedInfo(res.InventoryModifiedInfo, myData.PostBox);

        if (res.RewardInfo != null)
        {
            foreach (KeyValuePair<int, int> gf in res.RewardInfo.NpcGfList)
                myData.GFInfo.SetGFExp(gf.Key, gf.Value);

            // A zone is opened only for a non-zero zone ID and a loaded current field. A null
            // unlocked-object list is replaced by an empty one.
            if (res.RewardInfo.ZoneID != 0 && myData.Home.CurrentField != null)
                myData.Home.CurrentField.UpdateByOpenZone(res.RewardInfo.ZoneID, res.UnLockedFieldObjects ?? new List<RsDBFieldObject>());
        }

        FinishQuest(res.CompleteID, info);
        return eCommonResponse.PassThrough;
    }

    public void Res_QuestComplete_Valrinor(FinishQuestRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        CDUser myData = RsGlobalUserMgr.Get.MyData;
        CDQuestInfo info = myData.Quest.GetProgressQuestInfo(data.finishedQuestId);

        if (data.givenRewards != null)
        {
            foreach (GivenReward reward in data.givenRewards)
                myData.SetByReward_Valrinor(reward);
        }
        if (data.deletedDressroomItems != null)
            myData.Inventory.UpateRemoveUniqueItems(data.deletedDressroomItems);
        if (data.subratedUserStackItems != null)
            myData.Inventory.UpateRemoveStackItems(data.subratedUserStackItems);

        // This path hides the packet-wait window itself before finishing.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
        FinishQuest(data.finishedQuestId, info);
    }

    /// <summary>
    /// 완료한 퀘스트를 목록에서 빼고, 이 창을 닫고 결과 창을 띄운다.
    /// </summary>
    private void FinishQuest(int questId, CDQuestInfo info)
    {
        CDUser myData = RsGlobalUserMgr.Get.MyData;
        // The quest is removed and user data is refreshed before the window closes. The result
        // window opens only when a record was found.
        myData.Quest.RemoveQuest(questId);
        myData.LateUpdateInfo();

        CloseWindow();
        if (info != null)
            RsUIMode.WindowQuestResult.SetQuestInfo(info);
    }
    #endregion
}
