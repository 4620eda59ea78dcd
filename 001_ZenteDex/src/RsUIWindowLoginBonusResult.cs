/*
 * Shows the single reward just received from the daily login bonus. SetReward must be called
 * before the window is shown. OnShowBefore then resets every reward widget and fills in the icon,
 * spawned object or NPC icon, plus the amount or price label that fits the reward type. Hiding the
 * window despawns any spawned object and makes the weekly login bonus window play its happy
 * animation.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUIWindowLoginBonusResult : RsUIWindow
{
    public RsObjectHandler          m_ObjectHandler           = null;
    public GameObject               m_ToolTipStringTrans      = null;
    public GameObject               m_NpcIconGameObject       = null;
    public UISprite                 m_RewardIcon              = null;
    public UISprite                 m_RewardIconColorA        = null;
    public UISprite                 m_RewardIconColorB        = null;
    public UISprite                 m_RewardNpcIcon           = null;
    public UISprite                 m_RewardPriceIcon         = null;
    public UILabel                  m_RewardPriceLabel        = null;
    public UILabel                  m_RewardAmountLabel       = null;
    public UILabel                  m_RewardDayLabel          = null;
    public UILabel                  m_RewardMessageLabel      = null;
    public UIButton                 m_CloseButton             = null;

    /// <summary>
    /// Set only through SetReward; it stays on the window between shows.
    /// </summary>
    private CDLoginBonusRewardResult m_info;

    public void SetReward(CDLoginBonusRewardResult info)
    {
        m_info = info;
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();

        // Without a reward, the widgets keep whatever the previous show left on them.
        if (m_info == null)
            return;

        if (null != m_ObjectHandler)
            m_ObjectHandler.DespawnObject();

        // Every optional widget starts hidden, so an earlier reward of another type leaves nothing
        // stale behind.
        RsUtil.SetActive(m_RewardAmountLabel, false);
        RsUtil.SetActive(m_RewardPriceLabel, false);
        RsUtil.SetActive(m_RewardPriceIcon, false);

        RsUtil.SetActive(m_RewardIcon, false);
        RsUtil.SetActive(m_RewardIconColorA, false);
        RsUtil.SetActive(m_RewardIconColorB, false);
        RsUtil.SetActive(m_NpcIconGameObject, false);

        // rewardDay is zero-based and is shown as rewardDay + 1, so 0 reads as day 1. A negative
        // value hides the label.
        RsUtil.SetActive(m_RewardDayLabel, (0 <= m_info.rewardDay));
        RsUtil.SetLabelText(m_RewardDayLabel, RsString.GetWithFormat(this, RsString.Get(Ref_GameString.Title_DailyReward_Result),
                                                                                        (m_info.rewardDay + 1)));
         
        RsUtil.SetLabelText(m_RewardMessageLabel, m_info.message);

        int amount = 0;

        if (m_info.rewardType == Ref_RewardType.ITEM)
        {
            DBC_ItemData currItemData = DBC_ItemData.GetData(m_info.itemID);

            amount = m_info.itemAmount;

            // An unknown item ID ends setup here, so neither an icon nor an amount label is shown.
            if (null == currItemData)
            {
                return;
            }

            
            // Place items of the farm or produce type are shown as a spawned field object instead
            // of a flat icon.
            if (currItemData.ItemType == Ref_ItemType.PLACEITEM && (currItemData.PlaceType == Type_ItemPlaceType.FARM ||
                                                                    currItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE))
            {
                m_ObjectHandler.SpawnFieldObjectInUI(currItemData.ItemId);
            }
            else
            {
                // Sets a base icon and two tint layers. SetSprite hides any layer whose sprite
                // name is empty, and each layer is then tinted by its skin colour ID.
                SetSprite(m_RewardIcon, currItemData.AtlasType, currItemData.IconId);
                SetSprite(m_RewardIconColorA, currItemData.AtlasType, currItemData.IconId_ColorA);
                SetSprite(m_RewardIconColorB, currItemData.AtlasType, currItemData.IconId_ColorB);

                // 색상 바꾸기 !!!
                RsUtil.SetWidgetColor(m_RewardIconColorA, RsUtil.GetColorById(currItemData.SkinColorAId));
                RsUtil.SetWidgetColor(m_RewardIconColorB, RsUtil.GetColorById(currItemData.SkinColorBId));
            }
        }
        else if (m_info.rewardType == Ref_RewardType.GOODFEELING)
        {
            amount = m_info.itemAmount;

            // GOODFEELING rewards show the NPC icon, taken from that NPC's own atlas. If the NPC
            // is missing, the icon stays hidden.
            DBC_NpcData npcData = DBC_NpcData.GetData(m_info.npcID);
            if (npcData != null)
            {
                RsUtil.SetActive(m_NpcIconGameObject, true);
                RsUIAtlasManager.Get.SetSpriteInfo(m_RewardNpcIcon, npcData.AtlasType, npcData.NpcIcon);
            }
        }
        else
        {
            amount = m_info.itemAmount;

            // Any other type uses the large icon from the reward-type table, looked up by the
            // enum's integer value.
            DBC_RewardType currRewardData = DBC_RewardType.GetData((int)m_info.rewardType);
            if (currRewardData != null)
            {
                SetSprite(m_RewardIcon, currRewardData.AtlasType, currRewardData.LargeIcon);
            }
        }

        // Currency types get the small price icon and the price label instead of the amount label.
        if (m_info.rewardType == Ref_RewardType.HEART || m_info.rewardType == Ref_RewardType.GOLD || m_info.rewardType == Ref_RewardType.CASH)
        {
            RsUtil.SetActive(m_RewardPriceIcon, true);

            DBC_RewardType currRewardData = DBC_RewardType.GetData((int)m_info.rewardType);
            if (currRewardData != null)
            {
                RsUIAtlasManager.Get.SetSpriteInfo(m_RewardPriceIcon, Type_AtlasType.UIATLAS, currRewardData.SmallIcon);
            }

            // An amount of 1 or less is not printed. "n0" adds group separators and no decimals,
            // so 12345 shows as "12,345" in a culture that groups with commas.
            if (1 < amount)
            {
                RsUtil.SetActive(m_RewardPriceLabel, true);
                RsUtil.SetLabelText(m_RewardPriceLabel, amount.ToString("n0"));
            }
        }
        else
        {
            if (1 < amount)
            {
                RsUtil.SetActive(m_RewardAmountLabel, true);
                RsUtil.SetLabelText(m_RewardAmountLabel, amount.ToString("n0"));
            }
        }
    }

    protected override void OnHideActionStart()
    {
        base.OnHideActionStart();
    }

    protected override void OnHideBefore()
    {
        // Links the two windows: closing this result makes the characters in the weekly window
        // play happy01.
        RsUIMode.WindowLoginBonusWeekly.PlayHappyAnimation();

        base.OnHideBefore();
    }

    protected override void OnHideAfter()
    {
        if (null != m_ObjectHandler)
            m_ObjectHandler.DespawnObject();

        base.OnHideAfter();
    }

    /// <summary>
    /// A null sprite is ignored and an empty name hides the sprite. Any other name shows the sprite
    /// and applies the atlas sprite.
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

    public void OnButton_ShowItemNamePopup()
    {
        // Unity's implicit check on the GameObject also treats a destroyed object as missing.
        if (false == m_ToolTipStringTrans)
        {
            RsDebug.LogError(eRsDebug.UI, "RsUILayoutOpenContentsSlot.OnButton_ShowItemNamePopup() ToolTipStringTrans is null!");
            return;
        }

        if (null != m_info)
        {
            string strDesc = m_info.desc;
            // The tooltip text is the reward's desc, centred on the tooltip transform with no
            // offset.
            RsUIMode.WindowTooltipString.ShowTooltip(strDesc, Vector3.zero, m_ToolTipStringTrans.transform, UIWidget.Pivot.Center);
        }
    }
}
