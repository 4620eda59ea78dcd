using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class RsRequest
{
    #region 친구 홈피 방명록 관련

    #region Add

    /// <summary>
    /// 친구 홈피방 방명록 등록
    /// </summary>
    static eCommonResponse OnResGuestBook_FriendWrite_Valrinor(Ref_CmdResult cmdResult, WriteGuestBookRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
        {
#if UNITY_EDITOR
            RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Visit);
#else
            RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Visit, (msgBox, msgboxResult) => Application.Quit());
#endif

            return eCommonResponse.PassThrough;
        }

        else if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsDebug.Log(eRsDebug.ByTed, "--- 친구 방명록 등록 완료 ---");

        RsUIMode.WindowGuestBookFriendWrite.OnRegistGuestbookComplete(cmdResult, data.guestBook);

        return eCommonResponse.PassThrough;
    }
    #endregion

    #region Delete

    /// <summary>
    /// 친구 홈피방 방명록 삭제
    /// </summary>
    /// <param name="guestBookId"></param>
    /// <returns></returns>
    public static IEnumerator GetGuestBook_Remove(string guestBookId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
        RemoveGuestBookReq req = new RemoveGuestBookReq();
        req.guestBookId = guestBookId;

        yield return RsNetwork.Get.RequestValrinor<RemoveGuestBookRes>(req, OnResGuestBook_Remove_Valrinor);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    static eCommonResponse OnResGuestBook_Remove_Valrinor(Ref_CmdResult cmdResult, RemoveGuestBookRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
        {
#if UNITY_EDITOR
            RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Visit);
#else
            RsString.MsgBox(Ref_MessageBox.Friend_Cannot_Visit, (msgBox, msgboxResult) => Application.Quit());
#endif

            return eCommonResponse.PassThrough;
        }

        else if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsDebug.Log(eRsDebug.ByTed, "--- 방명록 삭제 완료 ---");

        RsUIMode.WindowGuestBookSetting.OnResDelete();

        return eCommonResponse.PassThrough;
    }
    #endregion

    #endregion

    #region 방명록 관련

    #region Write

    /// <summary>
    /// 방명록 작성
    /// </summary>
    static eCommonResponse OnResGuestBook_Comment_Write_Valrinor(Ref_CmdResult cmdResult, WriteGuestBookCommentRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.LEAVED_PLAYER)
        {
#if UNITY_EDITOR
            RsString.MsgBox(Ref_MessageBox.User_Profile_Cannot_Open);
#else
            RsString.MsgBox(Ref_MessageBox.User_Profile_Cannot_Open, (msgBox, msgboxResult) => Application.Quit());
#endif

            return eCommonResponse.PassThrough;
        }

        else if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsDebug.Log(eRsDebug.ByTed, "--- 방명록 코멘트 등록 완료 ---");

        RsUIMode.WindowGuestBookMain.OnRegistGuestbookCommentComplete(cmdResult, data.guestBook);

        return eCommonResponse.PassThrough;
    }
    #endregion

    #region Write

    public static IEnumerator GetGuestBook_Comment_Write(string guestBookId, GuestBookJson gb)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        WriteGuestBookCommentReq req = new WriteGuestBookCommentReq();
        req.guestBookId = guestBookId;
        req.comment = RsNetFunction.ToJson(gb, false);

        yield return RsNetwork.Get.RequestValrinor<WriteGuestBookCommentRes>(req, OnResGuestBook_Comment_Write_Valrinor);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }
    #endregion
    #region Delete

    /// <summary>
    /// 방명록 삭제
    /// </summary>
    /// <param name="guestBookId"></param>
    /// <returns></returns>
    public static IEnumerator GetGuestBook_Comment_Remove(string guestBookId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        RemoveGuestBookCommentReq req = new RemoveGuestBookCommentReq();
        req.guestBookId = guestBookId;


        yield return RsNetwork.Get.RequestValrinor<RemoveGuestBookCommentRes>(req, OnResGuestBook__Comment_Remove_Valrinor);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    static eCommonResponse OnResGuestBook__Comment_Remove_Valrinor(Ref_CmdResult cmdResult, RemoveGuestBookCommentRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsDebug.Log(eRsDebug.ByTed, "--- 방명록 코멘트 삭제 완료 ---");

        RsUIMode.WindowGuestBookSetting.OnResDeleteComment();

        return eCommonResponse.PassThrough;
    }
    #endregion
    #endregion

    #region Report GuestBook

    public static IEnumerator ReportGuestBook(string guestBookId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
        RsDebug.Log(eRsDebug.ByTed, "--- 방명록 신고 대상 : {0}", guestBookId);

        ReportGuestBookReq req = new ReportGuestBookReq();
        req.guestBookId = guestBookId;

        yield return RsNetwork.Get.RequestValrinor<Res_Valrinor>(req, OnResReportGuestBook);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    static eCommonResponse OnResReportGuestBook(Ref_CmdResult cmdResult, Res_Valrinor data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsDebug.Log(eRsDebug.ByTed, "--- 방명록 신고 완료 ---");

        RsUIMode.WindowGuestBookSetting.OnResReport();

        return eCommonResponse.PassThrough;
    }
    #endregion

    #region Discard GuestBook

    /// <summary>
    /// 방명록 숨기기
    /// </summary>
    /// <param name="guestBookId"></param>
    /// <returns></returns>
    public static IEnumerator DiscardGuestBook(string guestBookId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        DiscardGuestBookReq req = new DiscardGuestBookReq();
        req.guestBookId = guestBookId;

        yield return RsNetwork.Get.RequestValrinor<Res_Valrinor>(req, OnResDiscardGuestBook);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    static eCommonResponse OnResDiscardGuestBook(Ref_CmdResult cmdResult, Res_Valrinor data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsDebug.Log(eRsDebug.ByTed, "--- 방명록 숨기기 완료 ---");

        RsUIMode.WindowGuestBookSetting.OnResDiscard();

        return eCommonResponse.PassThrough;
    }
    #endregion

    public static IEnumerator GetAchievementMap()
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        GetAchievementReq req = new GetAchievementReq();
        yield return RsNetwork.Get.RequestValrinor<GetAchievementRes>(req, OnResGetAchievementMap);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    static eCommonResponse OnResGetAchievementMap(Ref_CmdResult cmdResult, GetAchievementRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.Achievement.SetByValrinor(data);

        return eCommonResponse.PassThrough;
    }
    #region 업적 완료 체크

    public static IEnumerator Req_AchieveComplete(int achieveID)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        FinishAchievementReq req = new FinishAchievementReq();
        req.achieveId = achieveID;

        yield return RsNetwork.Get.RequestValrinor<FinishAchievementRes>(req, OnResAchieveComplete);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    static eCommonResponse OnResAchieveComplete(Ref_CmdResult cmdResult, FinishAchievementRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsDebug.Log(eRsDebug.ByTed, "--- 업적 완료 ---");

        CDHudDisplay.SettingBegin(data.givenReward.reward);

        RsGlobalUserMgr.Get.MyData.SetByReward_Valrinor(data.givenReward);

        RsUIMode.WindowAchievementMain.OnRes_AchieveComplete_Valrinor();

        return eCommonResponse.PassThrough;
    }
    #endregion

    #region 업적 타이틀 사용
    /// <summary>
    /// 업적 타이틀 사용 네트워크 통신
    /// </summary>
    public static IEnumerator Req_UseAchieveTitle(int achieveID)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            CDProfile profile = RsGlobalUserMgr.Get.MyData.Profile;
            SetProfileReq req = new SetProfileReq();
            req.nickname = profile.NickName;
            req.gender = profile.Gender;
            req.birthday = RsUtil.DateTimeToUnixTimeStamp(profile.Birthday);
            req.titleId = achieveID;
            req.todayWords = profile.TodayMessage;
            req.showBirthDay = profile.ShowBirthday;

            yield return RsNetwork.Get.RequestValrinor<SetProfileRes>(req, Res_UseAchieveTitle_Valrinor);
        }

        else
        {
            REQ_ACHIEVEMENT_USETITLE req = new REQ_ACHIEVEMENT_USETITLE();
            req.Achive_ID = achieveID;

            if (achieveID > 0)
            {
                req.Text_Title = DBC_AchieveInfoTable.GetData(achieveID, true).TitleName;
            }
            else
            {
                req.Text_Title = string.Empty;
            }

            yield return RsNetwork.Get.Request<RES_ACHIEVEMENT_USETITLE>(req, Res_UseAchieveTitle);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    static eCommonResponse Res_UseAchieveTitle(Ref_CmdResult cmdResult, RES_ACHIEVEMENT_USETITLE res, EventArgs args)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.Profile.TitleID = res.Achive_ID;
        RsGlobalUserMgr.Get.MyData.Profile.Title = res.Text_Title;
        CDPopupProfile.Get.SetProfilePopup();
        RsUIMode.WindowAchievementMain.EventExecuteTitleButtonChange();

        if (RsObjectHandler.UniqueRoomCharHandler != null)
        {
            RsObjectHandler.UniqueRoomCharHandler.SetTitle(RsGlobalUserMgr.Get.MyData.Profile.NickName, RsGlobalUserMgr.Get.MyData.Profile.Title);
        }

        return eCommonResponse.PassThrough;
    }

    static eCommonResponse Res_UseAchieveTitle_Valrinor(Ref_CmdResult cmdResult, SetProfileRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.Profile.TitleID = res.profile.titleId;
        RsGlobalUserMgr.Get.MyData.Profile.Title = res.profile.titleId == 0 ? string.Empty : DBC_AchieveInfoTable.GetData(res.profile.titleId, true).TitleName;
        
        CDPopupProfile.Get.SetProfilePopup();
        RsUIMode.WindowAchievementMain.EventExecuteTitleButtonChange();

        if (RsObjectHandler.UniqueRoomCharHandler != null)
        {
            RsObjectHandler.UniqueRoomCharHandler.SetTitle(RsGlobalUserMgr.Get.MyData.Profile.NickName, RsGlobalUserMgr.Get.MyData.Profile.Title);
        }

        return eCommonResponse.PassThrough;
    }
    #endregion

    #region 튜토리얼 저장
    public static IEnumerator Req_TutorialSave(int savePointId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Farming_GatherTool))
        {
            RsUIWindow.CloseWindow(RsUIMode.WindowMenuGatherTool);
        }

        RsTutorialManager.GET.IsSaveComplete = false;

        SaveTutorialReq req = new SaveTutorialReq();
        req.savePointId = savePointId;

        RsDebug.Log(eRsDebug.Network, "[Request] Tutorial Save :  {0}", savePointId);
        yield return RsNetwork.Get.RequestValrinor<SaveTutorialRes>(req, OnRes_TutorialSave);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    static eCommonResponse OnRes_TutorialSave(Ref_CmdResult cmdResult, SaveTutorialRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult == Ref_CmdResult.ALREADY_COMPLETED_TUTORIAL)
        {
            return eCommonResponse.PassThrough;
        }

        else if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        DBC_TutorialSavePoint savePointData = DBC_TutorialSavePoint.GetData(data.savePointId, true);
        if (savePointData != null && savePointData.TutorialId == 1 && RsPlatformMgr.IsInstancing)
        {
            RsPlatformMgr.Get.Write_ActionLog_TutorialComplete(data.savePointId);
        }

        RsDebug.Log(eRsDebug.Network, "[Response] Tutorial Save Complete:  {0}", data.savePointId);

        RsGlobalUserMgr.Get.MyData.Tutorial.SetByValrinor(data);

        return eCommonResponse.PassThrough;
    }
    #endregion

    #region 튜토리얼 보상
    public static IEnumerator Req_TutorialReward(int savePointId, int rewardId)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        RewardTutorialReq req = new RewardTutorialReq();
        req.tutorialId = savePointId;
        req.tutorialStep = rewardId;

        yield return RsNetwork.Get.RequestValrinor<RewardTutorialRes>(req, OnRes_TutorialReward);

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    static eCommonResponse OnRes_TutorialReward(Ref_CmdResult cmdResult, RewardTutorialRes data, EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsDebug.Log(eRsDebug.ByTed, "--- 튜토리얼 완료 ---");

        return eCommonResponse.PassThrough;
    }
    #endregion

    public class RsHarvestEntity
    {
        public long FieldObject_UniqueKey_Valrinor;           //. uniqueKey for valrinor
        public long FieldObject_UniqueKey;                 //. Key. 경작인 경우는 FieldObject_UniqueKey_Zinny와 동일
        public long CollectFarm_UniqueKey;                 //. Key. 채집인 경우는 FieldObject_UniqueKey_Zinny와 동일
        public DateTime ClientHarvestTime = DateTime.MinValue;
        public bool isFlip;
        public int baseTileCoord_X;
        public int baseTileCoord_Y;

        public RsHarvestEntity(RsPlacementObject obj)
        {
            FieldObject_UniqueKey_Valrinor = obj.contextData.FieldObject_UniqueKey;
            if (obj.contextData.FarmingKind == CDFieldObject.eFarmingKind.CollectFarming)
            {
                this.FieldObject_UniqueKey = 0;
                this.CollectFarm_UniqueKey = obj.contextData.FieldObject_UniqueKey;
            }
            else
            {
                this.FieldObject_UniqueKey = obj.contextData.FieldObject_UniqueKey;
                this.CollectFarm_UniqueKey = 0;
            }
            this.isFlip = obj.IsFlip;
            this.baseTileCoord_X = obj.MyCoord.x;
            this.baseTileCoord_Y = obj.MyCoord.y;
            this.ClientHarvestTime = RsTimeSystem.UtcNow;
        }
    }

    /// <summary>
    /// 수확 시작을 관리하기 위한 변수(SetHarvestAction)
    /// </summary>
    public enum eFarmingHarvestState
    {
        None = 0,
        Start,                      //. 수확 처리 시작에서
        End,                        //. 처리 후 대기 => LoopHarvest에서 삭제된다.
        Stop = None,                //. 진행 중인 수확 없음
    }

    /// <summary>
    /// 수확물을 클릭했을 때 선택되었는지 확인
    /// </summary>
    public enum eFarmingSelectState
    {
        None = 0,                       //. 선택되지 않음.
        Start,                          //. 선택됨...
        End,                            //. 선택 처리 완료 후
    }

    public enum eHarvestAfterStatus
    {
        None = 0,                   //. 처리되지 않은 상태
        InitReady,                  //. 1단계 => 수확시작 상태로 초기화
        InitProduce,                //. 2단계 => 수확과 관련된 생산물 초기화
        ResourceChange,             //. 3단계 => 상태 변경에 따른 리소스 변경 후
        Remove,                     //. 4단계 => 생산된 수확물의 삭제
        Invisible,                  //. 이제 완료 후 보이지 않게 만든다.(rsHarvestInfo에서 삭제되기 직전까지 존재)
    }
}
