/*
 * Shows a week of login bonus rewards, one DailyReward slot per day. On show, it marks days before
 * the current day as complete, fills every slot from the reward list, spawns the player and the
 * sender NPC, and disables the close button. After the show action finishes, a coroutine waits,
 * plays the receive state on today's slot and re-enables closing. When asked to, it then opens the
 * result window for the reward just earned. A global flag records that the window is up, from
 * ShowLoginBonus until OnHideAfter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUIWindowLoginBonusWeekly : RsUIWindow
{
    /// <summary>
    /// Inspector-assigned widgets for one day's slot; m_SubState switches the slot between its
    /// normal, complete and receive looks.
    /// </summary>
    [Serializable]
    public class DailyReward
    {
        public RsObjectHandler   m_ObjectHandler           = null;
        public UISprite          m_RewardIcon              = null;
        public UISprite          m_RewardIconColorA        = null;
        public UISprite          m_RewardIconColorB        = null;
        public UISprite          m_RewardNpcIcon           = null;
        public UISprite          m_RewardPriceIcon         = null;
        public UILabel           m_RewardPriceLabel        = null;
        public UILabel           m_RewardAmountLabel       = null;
        public RsUISubState      m_SubState;
        public GameObject        m_IconGameObject          = null;
        public GameObject        m_NpcIconGameObject       = null;
    }

    public RsObjectHandler          m_ObjectHandlerPlayer     = null;
    public RsObjectHandler          m_ObjectHandlerNpc        = null;
    public UIButton                 m_CloseButton             = null;
    public DailyReward[]            m_DailyRewardList         = null;

    private CDLoginBonusRewardResult m_curReward;
    private CDLoginBonusRewardInfo  m_curInfo;
    /// <summary>
    /// Chosen by ShowLoginBonus; it decides whether the coroutine opens the result window.
    /// </summary>
    private bool                    m_bShowResult             = false;

    /// <summary>
    /// With these defaults, today's slot turns to receive about 1 s after the show action ends, and
    /// closing is allowed 1.5 s after that.
    /// </summary>
    public float m_SubstateSettingTime = 1.0f;
    public float m_EffectWaitTime = 1.5f;

    public void ShowLoginBonus(bool bShowResult = true)
    {
        // Cleared again in OnHideAfter.
        RsGlobalUserMgr.Get.MyData.LoginBonus.isShowLoginBonusWindow = true;

        m_bShowResult = bShowResult;
        ShowWindow();
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();

        // The reward just granted, which the coroutine later passes to the result window.
        m_curReward = RsGlobalUserMgr.Get.MyData.LoginBonus.curResult;

        List<CDLoginBonusRewardInfo> rewardList = RsGlobalUserMgr.Get.MyData.LoginBonus.rewardList;

        // m_DailyRewardList needs at least as many slots as rewardList has entries, since both are
        // indexed by i.
        for (int i = 0; i < rewardList.Count; ++i)
        {
            // dayNum is the zero-based index of today's reward: with dayNum 2, slots 0 and 1 are
            // Complete and slots 2 onward are Normal.
            if (RsGlobalUserMgr.Get.MyData.LoginBonus.dayNum > i)
            {
                m_DailyRewardList[i].m_SubState.SetState(eRsUISubState.LoginBonus_Complete, false);
            }
            else
            {
                m_DailyRewardList[i].m_SubState.SetState(eRsUISubState.LoginBonus_Normal, false);
                
            }

            // If no index equals dayNum, m_curInfo keeps the value from an earlier show.
            if(RsGlobalUserMgr.Get.MyData.LoginBonus.dayNum == i)
            {
                m_curInfo = rewardList[i];
            }
            SetLoginBonusInfo(m_DailyRewardList[i], rewardList[i], i);
        }

        if (null != m_ObjectHandlerPlayer)
        {
            m_ObjectHandlerPlayer.SettingStartAnimInfo(Ref_AnimationLists.stand01);
            m_ObjectHandlerPlayer.SpawnObject();
        }

        if (null != m_ObjectHandlerNpc)
        {
            // The NPC shown is the sender of today's reward.
            if (m_curInfo != null)
                m_ObjectHandlerNpc.DisplayNpcID = m_curInfo.senderNpcID;

            m_ObjectHandlerNpc.SettingStartAnimInfo(Ref_AnimationLists.stand01);
            m_ObjectHandlerNpc.SpawnObject();
        }

        // Closing stays disabled until _ShowEffectWaiting has played today's receive state.
        RsUtil.SetEnable(m_CloseButton,false);
    }

    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();

        // Starting here means the receive effect plays only after the window's show action has
        // finished.
        StartCoroutine(_ShowEffectWaiting());
    }

    protected override void OnHideAfter()
    {
        // Reward이미지를 release해준다.
        if (null != this.m_DailyRewardList)
        {
            for (int i = 0; i < m_DailyRewardList.Length; ++i)
            {
                if (null != m_DailyRewardList[i].m_ObjectHandler)
                    m_DailyRewardList[i].m_ObjectHandler.DespawnObject();
            }
        }

        if (null != this.m_ObjectHandlerPlayer)
            m_ObjectHandlerPlayer.DespawnObject();

        if (null != this.m_ObjectHandlerNpc)
            m_ObjectHandlerNpc.DespawnObject();

        // Paired with ShowLoginBonus, which set this flag.
        RsGlobalUserMgr.Get.MyData.LoginBonus.isShowLoginBonusWindow = false;
    }

    private void SetLoginBonusInfo(DailyReward reward, CDLoginBonusRewardInfo info, int dayNum)
    {
        if (null == reward)
        {
            return;
        }

        // Each refill first despawns the slot's previous object and hides its labels and icons, so
        // a reused slot shows only the new reward.
        reward.m_ObjectHandler.DespawnObject();

        RsUtil.SetActive(reward.m_RewardAmountLabel, false);
        RsUtil.SetActive(reward.m_RewardPriceLabel, false);
        RsUtil.SetActive(reward.m_IconGameObject, false);
        RsUtil.SetActive(reward.m_NpcIconGameObject, false);

        // A null entry leaves the slot blank.
        if (null == info)
        {
            return;
        }
        // A random reward shows only its own icon from the icon atlas, with no amount or price.
        if(info.isRandom)
        {
            RsUtil.SetActive(reward.m_IconGameObject, true);
            SetSprite(reward.m_RewardIcon, Type_AtlasType.ICONATLAS, info.iconID);
            return;
        }
        int amount              = 0;

        if (info.rewardType == Ref_RewardType.ITEM)
        {
            DBC_ItemData currItemData = DBC_ItemData.GetData(info.itemID);

            amount = info.itemAmount;

            if (null == currItemData)
            {
                return;
            }

            // Items are handled as in the result window: farm and produce-type place items spawn a
            // field object, and all others show a tinted layered icon.
            if (currItemData.ItemType == Ref_ItemType.PLACEITEM && (currItemData.PlaceType == Type_ItemPlaceType.FARM ||
                                                                    currItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE))
            {
                reward.m_ObjectHandler.SpawnFieldObjectInUI(currItemData.ItemId);
            }
            else
            {
                RsUtil.SetActive(reward.m_IconGameObject, true);
                SetSprite(reward.m_RewardIcon, currItemData.AtlasType, currItemData.IconId);
                SetSprite(reward.m_RewardIconColorA, currItemData.AtlasType, currItemData.IconId_ColorA);
                SetSprite(reward.m_RewardIconColorB, currItemData.AtlasType, currItemData.IconId_ColorB);

                // 색상 바꾸기 !!!
                RsUtil.SetWidgetColor(reward.m_RewardIconColorA, RsUtil.GetColorById(currItemData.SkinColorAId));
                RsUtil.SetWidgetColor(reward.m_RewardIconColorB, RsUtil.GetColorById(currItemData.SkinColorBId));
            }
        }
        else if (info.rewardType == Ref_RewardType.GOODFEELING)
        {
            amount = info.itemAmount;
            // Here the NPC comes from targetNpcID, and its icon is always read from the icon
            // atlas.
            DBC_NpcData npcData = DBC_NpcData.GetData(info.targetNpcID);
            if (npcData != null)
            {
                RsUtil.SetActive(reward.m_NpcIconGameObject, true);
                RsUIAtlasManager.Get.SetSpriteInfo(reward.m_RewardNpcIcon, Type_AtlasType.ICONATLAS, npcData.NpcIcon);
            }
        }
        else
        {
            amount = info.itemAmount;

            // Other types have no tint layers, so both are hidden before the large reward-type
            // icon is set.
            RsUtil.SetActive(reward.m_RewardIconColorA, false);
            RsUtil.SetActive(reward.m_RewardIconColorB, false);

            DBC_RewardType currRewardData = DBC_RewardType.GetData((int)info.rewardType);
            if (currRewardData != null)
            {
                RsUtil.SetActive(reward.m_IconGameObject, true);
                RsUIAtlasManager.Get.SetSpriteInfo(reward.m_RewardIcon, Type_AtlasType.UIATLAS, currRewardData.LargeIcon);
            }
        }

        // Currency rewards get a price icon and a price label, while other types use the amount
        // label. Either label appears only for amounts above 1, for example 1500 as "1,500" under
        // comma grouping.
        if (info.rewardType == Ref_RewardType.HEART || info.rewardType == Ref_RewardType.GOLD || info.rewardType == Ref_RewardType.CASH)
        {
            RsUtil.SetActive(reward.m_RewardPriceIcon, true);

            DBC_RewardType currRewardData = DBC_RewardType.GetData((int)info.rewardType);
            if (currRewardData != null)
            {
                RsUIAtlasManager.Get.SetSpriteInfo(reward.m_RewardPriceIcon, Type_AtlasType.UIATLAS, currRewardData.SmallIcon);
            }

            if (1 < amount)
            {
                RsUtil.SetActive(reward.m_RewardPriceLabel, true);
                RsUtil.SetLabelText(reward.m_RewardPriceLabel, amount.ToString("n0"));
            }
        }
        else
        {
            if (1 < amount)
            {
                RsUtil.SetActive(reward.m_RewardAmountLabel, true);
                RsUtil.SetLabelText(reward.m_RewardAmountLabel, amount.ToString("n0"));
            }
        }
    }

    
    private IEnumerator _ShowEffectWaiting()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(m_SubstateSettingTime);
        // dayNum is read again here and indexes m_DailyRewardList directly, so it must be below
        // the slot count.
        int nDay = RsGlobalUserMgr.Get.ClientData.MyData.LoginBonus.dayNum;
        m_DailyRewardList[nDay].m_SubState.SetState(eRsUISubState.LoginBonus_Receive, false);

        // 보상 Substate 출력후 연출 시간
        yield return new WaitForSeconds(m_EffectWaitTime);
        // With the default times, the button becomes usable about 2.5 s after the show action
        // finishes.
        RsUtil.SetEnable(m_CloseButton,true);

        // When the result window later hides, it calls PlayHappyAnimation on this window.
        if (m_bShowResult == true)
        {
            if (null != m_curReward)
            {
                RsUIWindowLoginBonusResult uiLoginBonusResult = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowLoginBonusResult>(eRsWindowType.LoginBonus_Result);
                uiLoginBonusResult.SetReward(m_curReward);
                RsUIWindow.ShowWindow(uiLoginBonusResult);
            }
        }
    }

    /// <summary>
    /// Called when the result window hides; a character without a skeleton animation control is
    /// skipped.
    /// </summary>
    public void PlayHappyAnimation()
    {
        if (null != m_ObjectHandlerPlayer && (m_ObjectHandlerPlayer.SkelAnimControl != null))
        {
            m_ObjectHandlerPlayer.SkelAnimControl.SetAniState(Ref_AnimationLists.happy01);
        }

        if (null != m_ObjectHandlerNpc && (m_ObjectHandlerNpc.SkelAnimControl != null))
        {
            m_ObjectHandlerNpc.SkelAnimControl.SetAniState(Ref_AnimationLists.happy01);
        }
    }

    /// <summary>
    /// Follows the same rules as the result window's SetSprite. A null sprite is ignored, an empty
    /// name hides the sprite, and any other name shows and sets it.
    /// </summary>
    private void SetSprite(UISprite sprite, Type_AtlasType atlastype, string spritename)
    {
        if (null == sprite)
            return;

        if (string.IsNullOrEmpty(spritename))
        {
            RsUtil.SetActive(sprite, false);
            return;
        }
        else
        {
            RsUtil.SetActive(sprite, true);
            RsUIAtlasManager.Get.SetSpriteInfo(sprite, atlastype, spritename);
        }
    }
}
