/*
 * Popup shown when an achievement is completed. A caller stores the ID with SetResultPopup before
 * the popup is shown. OnShowAfter then fills the CDAchieveResult context from the achievement
 * table. When the hide animation starts, the reward is flown from its sprite into the HUD through
 * RsUIPanelResultObjMgr. CDHudDisplay.SettingEnd is then called.
 */
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

using UnityEngine;

using UnityEngine.Events;

[ContextLink(typeof(CDAchieveResult))]
public class RsUIWindowAchieveCompletePopup : RsUIWindow
{
    public UISprite Sprite_Reward_Item;
    public UISprite Sprite_Reward_Gold;
    public UISprite Sprite_Reward_Cash;
    public UISprite SPrite_Reward_Heart;

    /// <summary>
    /// Set by SetResultPopup before showing; read again by the share button.
    /// </summary>
    int mAchieveID;

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        SetContext(CDAchieveResult.Get);
        SetResultPopupData(mAchieveID);
    }

    protected override void OnHideActionStart()
    {
        base.OnHideActionStart();

        // The reward fly-in is skipped when no result-object manager exists, but
        // CDHudDisplay.SettingEnd below still runs.
        if (RsUIPanelResultObjMgr.Get != null)
        {
            DBC_AchieveInfoTable AchieveInfo = CDAchieveResult.Get.AchieveInfoTable;
            if (AchieveInfo != null)
            {
                // Passed by ref so the manager can return the delay it used; it starts at zero for
                // this single reward.
                int DelayEffect = 0;
                switch (AchieveInfo.RewType)
                {
                    case Ref_RewardType.GOLD:
                        // The fly-in starts at the matching reward sprite, or at this window's own
                        // position when that sprite is not assigned. The current profile total is
                        // passed along with the reward amount.
                        RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, AchieveInfo.RewStatusValue, RsGlobalUserMgr.Get.MyData.Profile.Gold, ref DelayEffect, false, Sprite_Reward_Gold != null ? Sprite_Reward_Gold.transform.position : this.transform.position);
                        break;
                    case Ref_RewardType.CASH:
                        RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.CASH, AchieveInfo.RewStatusValue, RsGlobalUserMgr.Get.MyData.Profile.Cash, ref DelayEffect, false, Sprite_Reward_Cash != null ? Sprite_Reward_Cash.transform.position : this.transform.position);
                        break;
                    case Ref_RewardType.HEART:
                        RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.HEART, AchieveInfo.RewStatusValue, RsGlobalUserMgr.Get.MyData.Profile.Heart, ref DelayEffect, false, SPrite_Reward_Heart != null ? SPrite_Reward_Heart.transform.position : this.transform.position);
                        break;
                    case Ref_RewardType.ITEM:
                        RsUIPanelResultObjMgr.Get.AddItem(AchieveInfo.RewItemId, AchieveInfo.RewItemCnt, ref DelayEffect, false, Sprite_Reward_Item != null ? Sprite_Reward_Item.transform.position : this.transform.position);
                        break;
                }
            }
        }
        CDHudDisplay.SettingEnd();
    }

    //----------------------------------------------------------
    //
    // Button Event
    //
    //----------------------------------------------------------
    public void OnClickShare()
    {
        RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Achieve(Ref_GameFeed.ACHIEVEMENT, mAchieveID, false);
    }

    /// <summary>
    /// Only stores the ID; the context is filled later in OnShowAfter.
    /// </summary>
    public void SetResultPopup(int achieveId)
    {
        mAchieveID = achieveId;
    }

    public void SetResultPopupData(int achieveId)
    {
        DBC_AchieveInfoTable AchieveInfo = DBC_AchieveInfoTable.GetData(achieveId, true);
        RsDebug.Log(eRsDebug.ByTed, "SetResultPopup : " + AchieveInfo.ToString());

        CDAchieveResult Achieve = CDAchieveResult.Get;
        // The context is reset before it is filled, so fields from an earlier achievement do not
        // carry over.
        Achieve.init();
        Achieve.AchieveID = achieveId;
        Achieve.AchieveTitle = AchieveInfo.AchieveName;
        Achieve.GradeIconName = AchieveInfo.IconId;

        // Item rewards fill the item fields and icon; gold, cash and heart rewards fill one amount
        // field.
        if (AchieveInfo.RewType == Ref_RewardType.ITEM)
        {
            SetRewItem(AchieveInfo.RewItemId, AchieveInfo.RewItemCnt);
        }
        else
        {
            IsRewTypeStatusValue(AchieveInfo.RewType, AchieveInfo.RewStatusValue);
        }
        CDAchieveResult.Get.IsBtnShare = true;

        // Pushes the filled context to the bound UI.
        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Returns true for gold, cash and heart; any other type, such as ITEM, sets nothing and
    /// returns false. The caller ignores the result.
    /// </summary>
    bool IsRewTypeStatusValue(Ref_RewardType RewardType, int StatusValue)
    {
        switch (RewardType)
        {
            case Ref_RewardType.GOLD:
                CDAchieveResult.Get.RewGold = StatusValue;
                return true;

            case Ref_RewardType.CASH:
                CDAchieveResult.Get.RewCash = StatusValue;
                return true;

            case Ref_RewardType.HEART:
                CDAchieveResult.Get.RewHeart = StatusValue;
                return true;
        }

        return false;
    }

    void SetRewItem(int ItemId, int ItemCnt)
    {

        DBC_ItemData AchieveItem = DBC_ItemData.GetData(ItemId, true);
        // The reward icon sprite is always updated, but the context's item fields are written only
        // while its RewItemId is still 0.
        RsUIAtlasManager.Get.SetSpriteInfo(Sprite_Reward_Item, AchieveItem.AtlasType, AchieveItem.IconId);
        if (CDAchieveResult.Get.RewItemId == 0)
        {
            CDAchieveResult.Get.RewItemId = ItemId;
            CDAchieveResult.Get.RewItemCnt = ItemCnt;
            CDAchieveResult.Get.RewItemIconA = AchieveItem.IconId_ColorA;
            CDAchieveResult.Get.RewItemIconB = AchieveItem.IconId_ColorB;
        }
    }	
}
