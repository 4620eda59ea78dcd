/*
 * Shows the level-up result: the new level, the cash reward, the contents opened at that level and
 * a repeating animation. A SetLevelUpResultWindow overload must fill CDLevelUpResult first,
 * because ShowLevelUpResultWindow finds the opened contents from the stored level. When hiding
 * starts, the reward is handed to the result object manager from the reward icon's position. After
 * the window hides, a cash promotion task is queued on the Client network kind.
 */
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

[ContextLink(typeof(CDLevelUpResult))]
public class RsUIWindowLevelUpResult : RsUIWindow
{
    public RsObjectHandler m_ObjectHandler;

    public RsUILayoutScrollView OpenContentsLayout;

    public UISprite RewardIcon;

    public UIWidget[] ContentsWidgets;

    /// <summary>
    /// Filled by RsUtil.FindOpenContents for the stored level. ContentsWidgets are shown only while
    /// the list has at least one entry.
    /// </summary>
    private List<ContentInfo> OpenContents = new List<ContentInfo>();

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }

    protected override void OnHideActionStart()
    {
        base.OnHideActionStart();

        if (RsUIPanelResultObjMgr.Get != null)
        {
            int addCount = 0;
            // The start position is the reward icon's, or the window's own when no icon is set.
            // The reward value and the user's current cash are passed along.
            RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.CASH, CDLevelUpResult.Get.RewardValue,
                RsGlobalUserMgr.Get.MyData.Profile.Cash, ref addCount, false,
                RewardIcon != null ? RewardIcon.transform.position : transform.position);
        }

        CDHudDisplay.SettingEnd();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        //프로모션 Lv. UP 대사 대입
        if (RsNetwork.Get.Kind == eRsNetworkKind.Client)
        {
            RsTask.Get.AddTaskAtNext(new RsTask_CashPromotionLvUp());
        }
    }

    public void SetLevelUpResultWindow(ZenteDex.Network.ResLevelUpInfo levelUpInfo)
    {
        CDLevelUpResult.Get.LevelValue = levelUpInfo.Level;
        CDLevelUpResult.Get.SetLevelUpResultRewardValue(levelUpInfo.LevelUpRewardValue);

        SetContext(CDLevelUpResult.Get);
    }

    /// <summary>
    /// The Valrinor-style path saves the previous level for crafting results before it overwrites
    /// level, exp and money.
    /// </summary>
    public void SetLevelUpResultWindow(ZenteDex.Network.LevelUpInfo levelUpInfo)
    {
        // The previous level is saved before the user's level, exp and money are overwritten
        // below.
        CDCraftingResult.Get.SavePrevLevelInfo();

        RsGlobalUserMgr.Get.MyData.LevelInfo.SetByDB(levelUpInfo.level, levelUpInfo.exp);
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(levelUpInfo.userMoney);
        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();

        CDLevelUpResult.Get.LevelValue = levelUpInfo.level;
        CDLevelUpResult.Get.SetLevelUpResultRewardValue(levelUpInfo.reward);

        SetContext(CDLevelUpResult.Get);
    }

    public void SetOpenContents()
    {
        RsUtil.FindOpenContents(Ref_OpenType.USERLEVEL, ref OpenContents, CDLevelUpResult.Get.LevelValue);
        UpdateOpenContentsLayout();
    }

    public void UpdateOpenContentsLayout()
    {
        if (ContentsWidgets != null)
        {
            foreach (UIWidget uw in ContentsWidgets)
            {
                RsUtil.SetActive(uw, OpenContents.Count > 0);
            }
        }

        if (OpenContentsLayout != null)
        {
            List<RsUILayoutItem.DrawData> tempItems = new List<RsUILayoutItem.DrawData>();

            foreach (ContentInfo item in OpenContents)
            {
                tempItems.Add(new RsUILayoutOpenContentsSlot.ItemSlotData(item));
            }

            OpenContentsLayout.AutoSettingLayout(false, tempItems.Count, tempItems);
        }
    }

    public void SetAnimation()
    {
        if (m_ObjectHandler != null)
        {
            m_ObjectHandler.SettingStartAnimInfo("happy01");
        }
    }

    public void ShowLevelUpResultWindow()
    {
        SetOpenContents();
        // SetAnimation plays at once and then every 5 seconds, until
        // OnButton_CloseLevelUpResultWindow calls CancelInvoke.
        InvokeRepeating("SetAnimation", 0f, 5f);

        ShowWindow();

        RsGlobalUserMgr.Get.MyData.LevelInfo.LateUpdateLevelInfo();
        RsTask.Get.Request(RsRequest._GetShopNpc_GoodsList(false, true));
        CDLevelUpResult.Get.IsBtnShare = true;
    }

    public void OnButton_CloseLevelUpResultWindow()
    {
        CancelInvoke();
        CloseWindow();
    }

    /// <summary>
    /// Coroutine form of ShowLevelUpResultWindow: it shows the window and then yields once.
    /// </summary>
    public IEnumerator Task_ShowLevelUpResultWindow()
    {
        ShowLevelUpResultWindow();
        yield return null;
    }

    public void OnButton_Share()
    {
        RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Levelup(Ref_GameFeed.LEVELUP, RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel);
    }
}
