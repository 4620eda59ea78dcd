/*
 * Builds the quest-completion reward window and plays the reward fly-in effects when the window
 * closes. SetQuestInfo looks up the quest and its requesting NPC and resets the shared CDQuestMain
 * context. It then feeds each of the three reward columns through SetReward, which writes display
 * values into CDQuestMain and records a RewardActionInfo naming the UI object the reward starts
 * from. OnShowAfter binds the window to CDQuestMain, and OnHideActionStart replays the recorded
 * list through RsUIPanelResultObjMgr before ending the HUD setting. RewardActionInfos is kept
 * between those calls, so SetQuestInfo must run before the window hides for the effects to match
 * the quest shown.
 */
using System.Collections.Generic;

using UnityEngine;

using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDQuestMain))]
public class RsUIWindowQuestResult : RsUIWindow
{
    /// <summary>
    /// NPC handler that SetNpcObject fills with the quest's requesting NPC and then spawns.
    /// </summary>
    public RsObjectHandler ObjectHandlerNpc;
    public RsUIChildWidgetAlign ChildWidgetAlign;
    public GameObject RewardItems;
    /// <summary>
    /// Indexed 0 to 2 by SetQuestInfo and SetRewItem, so it needs at least three entries.
    /// </summary>
    public RsUIItemIcon[] RewardItemIcon;

    /// <summary>
    /// These four sprites are the start anchors that IsRewTypeStatusValue picks for the
    /// status-value rewards.
    /// </summary>
    public UISprite Sprite_Reward_Gold;
    public UISprite Sprite_Reward_Cash;
    public UISprite SPrite_Reward_Heart;
    public UISprite SPrite_Reward_Exp;

    /// <summary>
    /// Start anchors for good-feeling rewards, taken in order by SetRewGF.
    /// </summary>
    public GameObject obj_Reward_npc1;
    public GameObject obj_Reward_npc2;
    public GameObject obj_Reward_npc3;

    /// <summary>
    /// Start anchors for item rewards, taken in order by SetRewItem together with the matching
    /// RewardItemIcon slot.
    /// </summary>
    public GameObject obj_Reward_Item1;
    public GameObject obj_Reward_Item2;
    public GameObject obj_Reward_Item3;

    /// <summary>
    /// Start anchors for zone rewards, taken in order by SetRewZone.
    /// </summary>
    public GameObject obj_Reward_field1;
    public GameObject obj_Reward_field2;
    public GameObject obj_Reward_field3;

    /// <summary>
    /// Filled by SetReward during SetQuestInfo and read in OnHideActionStart. It is cleared at the
    /// start of each SetQuestInfo so rewards from a previous quest are not replayed.
    /// </summary>
    List<RewardActionInfo> RewardActionInfos = new List<RewardActionInfo>();

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        SetContext(CDQuestMain.Get);

        // Re-enables every child of RewardItems each time the window is shown.
        for (int i = 0; i < RewardItems.transform.childCount; ++i)
            RewardItems.transform.GetChild(i).gameObject.SetActive(true);
    }

    protected override void OnHideActionStart()
    {
        base.OnHideActionStart();

        // GOODFEELING and ZONE entries have no case in the switch below, so they are recorded but
        // produce no fly-in effect here.
        foreach (var actionInfo in RewardActionInfos)
        {
            // Passed by ref to each Add call and reset to zero for every reward.
            int enterCount = 0;
            // When no anchor was assigned, the effect starts from the window's own position. For
            // example, a fourth item reward arrives after all three item slots are taken.
            Vector3 targetPosition = (actionInfo.Obj_position != null) ? actionInfo.Obj_position.transform.position : transform.position;
            
            switch (actionInfo.rewardType)
            {
                case Ref_RewardType.EXP:
                    // Each Add call receives the player's current total for that reward type along
                    // with the reward amount.
                    RsUIPanelResultObjMgr.Get.AddExp(actionInfo.itemAmount, RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp, ref enterCount, false, targetPosition);
                    break;
                case Ref_RewardType.GOLD:
                    RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, actionInfo.itemAmount, RsGlobalUserMgr.Get.MyData.Profile.Gold, ref enterCount, false, targetPosition);
                    break;
                case Ref_RewardType.CASH:
                    RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.CASH, actionInfo.itemAmount, RsGlobalUserMgr.Get.MyData.Profile.Cash, ref enterCount, false, targetPosition);
                    break;
                case Ref_RewardType.HEART:
                    RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.HEART, actionInfo.itemAmount, RsGlobalUserMgr.Get.MyData.Profile.Heart, ref enterCount, false, targetPosition);
                    break;
                case Ref_RewardType.ITEM:
                    RsUIPanelResultObjMgr.Get.AddItem(actionInfo.itemid, actionInfo.itemAmount, ref enterCount, false, targetPosition);
                    break;
            }
        }

        // Runs only after every reward effect has been queued.
        CDHudDisplay.SettingEnd();
    }

    public void SetQuestInfo(CDQuestInfo QuestInfo)
    {
        // The window is shown before its data is filled; EventExecuteUpdateInfo at the end pushes
        // the values to the UI.
        ShowWindow();

        DBC_QuestInfoTable QuestData = DBC_QuestInfoTable.GetData(QuestInfo.m_QuestId, true);
        DBC_NpcData npcData = DBC_NpcData.GetData(QuestData.ReqNpcId, true);

        // Must come before the SetReward calls, because SetRewItem, SetRewGF and SetRewZone find a
        // free slot by looking for a CDQuestMain field equal to 0.
        CDQuestMain.Get.DataInit();

        // Clears all three icon slots so a quest with fewer item rewards does not show icons left
        // over from an earlier one.
        RewardItemIcon[0].EmptySlot();
        RewardItemIcon[1].EmptySlot();
        RewardItemIcon[2].EmptySlot();

        // The description is formatted with five empty strings as its arguments.
        CDQuestMain.Get.RewDesc = RsString.GetWithFormat(this, QuestData.RewDesc, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        CDQuestMain.Get.QuestTitle = QuestData.QuestTitle;
        CDQuestMain.Get.NpcName = npcData.NpcName;
        
        SetNpcObject(ObjectHandlerNpc, QuestData.ReqNpcId, QuestData.RewNpcAnim);

        RewardActionInfos.Clear();
        // Each column picks its female or male item id through IsGenderGirl. Entries are appended
        // in column order, and the item id only reaches AddItem for ITEM rewards.
        SetReward(QuestData.RewType1, QuestData.RewStatusValue1,
                IsGenderGirl(QuestData.IsGenderCheck1) ? QuestData.RewItemId1 : QuestData.RewItemId1_Male,
                QuestData.RewItemCnt1, QuestData.RewGfNpcId1, QuestData.RewGfValue1, QuestData.RewZoneId1);

        SetReward(QuestData.RewType2, QuestData.RewStatusValue2,
                IsGenderGirl(QuestData.IsGenderCheck2) ? QuestData.RewItemId2 : QuestData.RewItemId2_Male,
                QuestData.RewItemCnt2, QuestData.RewGfNpcId2, QuestData.RewGfValue2, QuestData.RewZoneId2);

        SetReward(QuestData.RewType3, QuestData.RewStatusValue3,
                IsGenderGirl(QuestData.IsGenderCheck3) ? QuestData.RewItemId3 : QuestData.RewItemId3_Male,
                QuestData.RewItemCnt3, QuestData.RewGfNpcId3, QuestData.RewGfValue3, QuestData.RewZoneId3);

        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Returns false only when the gender check is on and Char_ID is 200; without the check the
    /// female column is always used.
    /// </summary>
    private bool IsGenderGirl(bool QuestRewardGender)
    {
        if (QuestRewardGender)
        {
            if (RsGlobalUserMgr.Get.MyData.Char.Char_ID == 200) // 남자
                return false;
            else
                return true;
        }

        return true;
    }

    /// <summary>
    /// The four status-value types (EXP, GOLD, HEART, CASH) are handled first. Other types go to
    /// the item, good-feeling or zone branch, and any type not handled leaves Obj_position null.
    /// Every call appends exactly one entry.
    /// </summary>
    private void SetReward(Ref_RewardType RewardType, int RewStatusValue, int ItemID, int ItemCnt, int GfNpcID, int GfNpcValue, int nZoneID)
    {
        RewardActionInfo actionInfo = new RewardActionInfo();
        actionInfo.rewardType = RewardType;
        actionInfo.itemAmount = RewStatusValue;
        actionInfo.itemid = ItemID;
        
        if (!IsRewTypeStatusValue(RewardType, RewStatusValue, ref actionInfo.Obj_position))
        {
            if (RewardType == Ref_RewardType.ITEM)
            {
                // For items the amount comes from ItemCnt instead of RewStatusValue, and this is
                // the amount AddItem later receives.
                actionInfo.itemAmount = ItemCnt;
                SetRewItem(ItemID, ItemCnt, ref actionInfo.Obj_position);
            }
            else if (RewardType == Ref_RewardType.GOODFEELING)
            {
                SetRewGF(GfNpcID, GfNpcValue, ref actionInfo.Obj_position);
            }
            else if (RewardType == Ref_RewardType.ZONE)
            {
                SetRewZone(nZoneID, ref actionInfo.Obj_position);
            }
        }

        RewardActionInfos.Add(actionInfo);
    }

    /// <summary>
    /// For the four status types, sets the anchor and the CDQuestMain total and returns true. Any
    /// other type returns false and leaves objPos unchanged.
    /// </summary>
    private bool IsRewTypeStatusValue(Ref_RewardType RewardType, int RewStatusValue, ref GameObject objPos)
    {
        switch (RewardType)
        {
            case Ref_RewardType.EXP:
                objPos = SPrite_Reward_Exp.gameObject;
                CDQuestMain.Get.RewExp = RewStatusValue;
                return true;
            case Ref_RewardType.GOLD:
                objPos = Sprite_Reward_Gold.gameObject;
                CDQuestMain.Get.RewGold = RewStatusValue;
                return true;
            case Ref_RewardType.HEART:
                objPos = SPrite_Reward_Heart.gameObject;
                CDQuestMain.Get.RewHeart = RewStatusValue;
                return true;
            case Ref_RewardType.CASH:
                objPos = Sprite_Reward_Cash.gameObject;
                CDQuestMain.Get.RewCash = RewStatusValue;
                return true;
            default :
                return false;
        }
    }

    /// <summary>
    /// Fills the first of three slots whose id is still 0. With all three taken, the reward is
    /// neither displayed nor anchored and objPos stays null. For example, two item rewards fill
    /// slots 1 and 2 and leave slot 3 free.
    /// </summary>
    private void SetRewItem(int ItemId, int ItemCnt, ref GameObject objPos)
    {
        if (CDQuestMain.Get.RewItemId1 == 0)
        {
            CDQuestMain.Get.RewItemId1 = ItemId;
            CDQuestMain.Get.RewItemCnt1 = ItemCnt;
            objPos = obj_Reward_Item1;
            RewardItemIcon[0].SetItem(ItemId, Ref_IconDataType.ITEM);
            
        }
        else if (CDQuestMain.Get.RewItemId2 == 0)
        {
            CDQuestMain.Get.RewItemId2 = ItemId;
            CDQuestMain.Get.RewItemCnt2 = ItemCnt;
            objPos = obj_Reward_Item2;
            RewardItemIcon[1].SetItem(ItemId, Ref_IconDataType.ITEM);
        }
        else if( CDQuestMain.Get.RewItemId3 == 0 )
        {
            CDQuestMain.Get.RewItemId3 = ItemId;
            CDQuestMain.Get.RewItemCnt3 = ItemCnt;
            objPos = obj_Reward_Item3;
            RewardItemIcon[2].SetItem(ItemId, Ref_IconDataType.ITEM);
        }
    }

    /// <summary>
    /// Uses the same first-free-slot rule as SetRewItem, for good-feeling rewards; each slot also
    /// stores the NPC's icon, looked up from its NPC row.
    /// </summary>
    private void SetRewGF(int NpcId, int GfValue, ref GameObject objPos)
    {
        if (CDQuestMain.Get.RewNpcId1 == 0)
        {
            CDQuestMain.Get.RewNpcId1 = NpcId;
            CDQuestMain.Get.RewNpcValue1 = GfValue;
            CDQuestMain.Get.RewNpcIcon1 = DBC_NpcData.GetData(NpcId, true).NpcIcon;
            objPos = obj_Reward_npc1;
        }
        else if (CDQuestMain.Get.RewNpcId2 == 0)
        {
            CDQuestMain.Get.RewNpcId2 = NpcId;
            CDQuestMain.Get.RewNpcValue2 = GfValue;
            CDQuestMain.Get.RewNpcIcon2 = DBC_NpcData.GetData(NpcId, true).NpcIcon;
            objPos = obj_Reward_npc2;
        }
        else if (CDQuestMain.Get.RewNpcId3 == 0)
        {
            CDQuestMain.Get.RewNpcId3 = NpcId;
            CDQuestMain.Get.RewNpcValue3 = GfValue;
            CDQuestMain.Get.RewNpcIcon3 = DBC_NpcData.GetData(NpcId, true).NpcIcon;
            objPos = obj_Reward_npc3;
        }
    }

    private void SetRewZone(int OpenZoneID, ref GameObject objPos)
    {
        // The zone row is read before the slot search, so it is looked up even when all three
        // field slots are full.
        DBC_ZoneList field = DBC_ZoneList.GetData(OpenZoneID, true);
        if (CDQuestMain.Get.Field1 == 0)
        {
            CDQuestMain.Get.Field1 = OpenZoneID;
            CDQuestMain.Get.FieldName1 = field.Name;
            CDQuestMain.Get.FieldIconName1 = field.IconId;
            objPos = obj_Reward_field1;
        }
        else if (CDQuestMain.Get.Field2 == 0)
        {
            CDQuestMain.Get.Field2 = OpenZoneID;
            CDQuestMain.Get.FieldName2 = field.Name;
            CDQuestMain.Get.FieldIconName2 = field.IconId;
            objPos = obj_Reward_field2;
        }
        else if (CDQuestMain.Get.Field3 == 0)
        {
            CDQuestMain.Get.Field3 = OpenZoneID;
            CDQuestMain.Get.FieldName3 = field.Name;
            CDQuestMain.Get.FieldIconName3 = field.IconId;
            objPos = obj_Reward_field3;
        }
    }
    
    /// <summary>
    /// NpcAnim must not be null, since its Length is read; an empty string skips setting a start
    /// animation.
    /// </summary>
    private void SetNpcObject(RsObjectHandler ObjectHandler, int NpcId, string NpcAnim = "")
    {
        ObjectHandler.DisplayNpcID = NpcId;
        ObjectHandler.DisplayType = RsObjectHandler.eDisplay.Npc;

        if (NpcAnim.Length != 0)
            ObjectHandler.SettingStartAnimInfo(NpcAnim, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false);

        ObjectHandler.SpawnObject();
    }
}

/// <summary>
/// One recorded reward: its type, its amount and item id for the fly-in effect, and the UI object
/// it starts from.
/// </summary>
public class RewardActionInfo
{
    public Ref_RewardType rewardType;
    public int itemid;
    public int itemAmount;
    public int npcID;
    public GameObject Obj_position;
}
