/*
 * Sends the player to the place where a quest step can be progressed, or shows a shortcut window
 * when no single route applies. OpenStepShortCut reads the step row, builds itemIdlist through
 * SetItemID, and asks RsGetItemMgr which quick moves are possible for those items. It then mirrors
 * each quick-move flag onto the shared CDQuestStepShortcut context. A result that equals exactly
 * one listed route leaves the quest NPC and jumps there; a combination of routes shows this window
 * with the step's title, description and progress. GetShortCutType and GetItemData read state left
 * by the last OpenStepShortCut call, so they are valid only after it.
 */
using System.Collections.Generic;

using UnityEngine;

using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;


[ContextLink(typeof(CDQuestStepShortcut))]
public class RsUIWindowQuestStepShortcut : RsUIWindow
{
    public RsUIItemIcon StepIcon;
    
    /// <summary>
    /// Set at the start of OpenStepShortCut; GetShortCutType reads its StepId.
    /// </summary>
    private CDQuestStepInfo mStepInfo;
    /// <summary>
    /// Rebuilt by SetItemID on each OpenStepShortCut call and passed whole to the quick move for
    /// upgrade shortcuts.
    /// </summary>
    public List<int> itemIdlist = new List<int>();

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        SetContext(CDQuestStepShortcut.Get);
    }

    /// <summary>
    /// Looks up the step row and then its step-type row to get the shortcut category.
    /// </summary>
    public Type_ShortcutType GetShortCutType()
    {
        DBC_QuestStepTable QuestStepData = DBC_QuestStepTable.GetData(mStepInfo.StepId, false);
        DBC_StepType stepType = DBC_StepType.GetData((int)QuestStepData.StepType, true);

        return stepType.ShortcutType; // 현재 스텝 타입
    }

    public void OpenStepShortCut(CDQuestStepInfo StepInfo, CDQuestStep Step)
    {
        mStepInfo = StepInfo;
        DBC_QuestStepTable QuestStepData = DBC_QuestStepTable.GetData(StepInfo.StepId, false);

        // The female path reads Value1 and the male path Value6; Value feeds both SetItemID and
        // the step icon below.
        int Value = IsGenderGirl(QuestStepData) ? QuestStepData.Value1 : QuestStepData.Value6;
        
        SetItemID(QuestStepData.StepType,Value);
        CDQuestStepShortcut.Get.IsShowNpcIcon = false;

        // The result is read as bit flags: each test below checks one bit, so several can be true
        // at once.
        var streamingStep = RsGetItemMgr.GetQuestItemQuickMove(itemIdlist, QuestStepData.StepType);
        {
            CDQuestStepShortcut.Get.IsToInven = ((streamingStep & eQuickMove.Inven) == eQuickMove.Inven);
            CDQuestStepShortcut.Get.ToInvenParent = ((streamingStep & eQuickMove.InvenParent) == eQuickMove.InvenParent); // 인벤 사용 불가 시 재료 채굴, 채집 가능 연출
            CDQuestStepShortcut.Get.IsToFarming = ((streamingStep & eQuickMove.Farm) == eQuickMove.Farm);
            CDQuestStepShortcut.Get.IsToCrafting = ((streamingStep & eQuickMove.Crafting) == eQuickMove.Crafting);
            CDQuestStepShortcut.Get.IsToShop = ((streamingStep & eQuickMove.Shop) == eQuickMove.Shop);
            CDQuestStepShortcut.Get.IsToNpcShop = ((streamingStep & eQuickMove.ShopNpc) == eQuickMove.ShopNpc);
            CDQuestStepShortcut.Get.IsToMarket = ((streamingStep & eQuickMove.Market) == eQuickMove.Market);
            CDQuestStepShortcut.Get.IsToRequestBoard = ((streamingStep & eQuickMove.Request) == eQuickMove.Request);
            CDQuestStepShortcut.Get.IsToField = ((streamingStep & eQuickMove.FieldObject) == eQuickMove.FieldObject);
            CDQuestStepShortcut.Get.IsToDressroom = ((streamingStep & eQuickMove.Dressroom) == eQuickMove.Dressroom);

            // 농사 시작인지 체크
            if (QuestStepData.StepType == Ref_StepType.START_FARMING)
            {
                // For a farm-start step the plain farm route is cleared, and only the FarmStart
                // bit decides IsFarmStart.
                CDQuestStepShortcut.Get.IsToFarming = false;
                CDQuestStepShortcut.Get.IsFarmStart = ((streamingStep & eQuickMove.FarmStart) == eQuickMove.FarmStart);
            }
            else
                CDQuestStepShortcut.Get.IsFarmStart = false;
        }

        // Matches the whole value, not single bits. A result with one listed flag triggers a quick
        // move, while a mix such as Inven plus Shop falls to default and opens the window.
        switch (streamingStep)
        {
            case eQuickMove.Shop:
            case eQuickMove.Farm:
            case eQuickMove.Market:
            case eQuickMove.Request:
            case eQuickMove.Crafting:
            case eQuickMove.ShopNpc:
            case eQuickMove.FriendVisit:
            case eQuickMove.Inven:
            case eQuickMove.FarmStart:
            case eQuickMove.FieldObject:
            case eQuickMove.Dressroom:
            case eQuickMove.InvenParent:
            case eQuickMove.CashShop:
                // OutQuestNpc runs before the quick move.
                RsUIMode.WindowQuestMain.OutQuestNpc();

                // Upgrade shortcuts pass every lower-grade candidate id. Other types pass only the
                // first id through GetItemData, which returns null when the list is empty.
                if (GetShortCutType() == Type_ShortcutType.UPGRADESHORTCUT)
                {
                    RsGetItemMgr.OnClickQuickMove(streamingStep, RsUIMode.WindowQuestStepShortcut.itemIdlist);  // List 보냄
                    
                }                   
                else
                {
                    RsGetItemMgr.OnClickQuickMove(streamingStep, RsUIMode.WindowQuestStepShortcut.GetItemData());
                }
                break;

            case eQuickMove.None:
                break;

            default:
                ShowWindow();

                CDQuestStepShortcut.Get.QuestTitle = CDQuestMain.Get.QuestTitle;
                CDQuestStepShortcut.Get.StepDesc = IsGenderGirl(QuestStepData) ? QuestStepData.StepDesc : QuestStepData.StepDescMale;
                CDQuestStepShortcut.Get.ProgressValue = Step.ProgressValue;
                CDQuestStepShortcut.Get.ComplateValue = Step.ComplateValue;

                // The icon shows Value rather than a list entry, and is set only when SetItemID
                // produced at least one id; START_FARMING shows it as a farm icon.
                if (itemIdlist.Count != 0)
                {
                    switch (QuestStepData.StepType)
                    {
                        case Ref_StepType.START_FARMING:
                            StepIcon.SetItem(Value, Ref_IconDataType.FARM);
                            break;
                        default:
                            StepIcon.SetItem(Value, Ref_IconDataType.ITEM);
                            break;
                    }                   
                }

                // Pushes the context values set above into the window.
                EventExecuteUpdateInfo();
                break;
        }
    }

    /// <summary>
    /// Rebuilds itemIdlist from the step's value according to the step type.
    /// </summary>
    private void SetItemID(Ref_StepType StepType, int Value) // 리스트로 변경
    {
        itemIdlist.Clear();

        switch(StepType)
        {
            case Ref_StepType.START_FARMING:
                // Value -> 농작물 ID
                DBC_FarmData farmData = DBC_FarmData.GetData(Value, false);
                // Adds at most one id, the crop row's ItemId, and only when the row's item-id
                // array is not empty.
                if(farmData.GetItemIdArray.Length > 0)
                {
                    itemIdlist.Add(farmData.ItemId);
                }                
                break;                
            // Collects every other item in the same group with a strictly lower grade. Example: a
            // grade 3 target in group 7 yields the grade 1 and 2 items of group 7 but no other
            // grade 3 item. A null lookup leaves the list empty.
            case Ref_StepType.UPGRADE_ITEM:
                DBC_ItemData ItemData = DBC_ItemData.GetData(Value, true);
                if (ItemData != null)
                {
                    List<DBC_ItemData> ListData = DBC_ItemData.GetAll(); //리스트 가져옴
                    foreach (DBC_ItemData data in ListData) // 리스트에 대해 foreach문 돌림
                    {
                        // 현재 ID와 DB의 ID가 같은면 SKIP
                        if (ItemData.ItemId == data.ItemId)
                            continue;

                        // 조건 1 : 목표 아이템의 그룹 ID와 DB ID 그룹 ID와 비교, 종류가같음
                        // 조건 2 : 목표 아이템의 Grade가 DB Grade의 높으면
                        if (ItemData.ItemGroupId == data.ItemGroupId && ItemData.Grade > data.Grade)  // 등급까지 비교 해서 등급 낮은 것들만 리스트
                        {
                            itemIdlist.Add(data.ItemId);
                        }
                    }
                }
                break;
            default:
                // Any other step type uses Value directly as the item id.
                itemIdlist.Add(Value);
                break;
        }                
    }

    public DBC_ItemData GetItemData()
    {
        // An empty list yields null, which the non-upgrade quick move then receives.
        if (itemIdlist.Count == 0)
        {
            return null;
        }

        DBC_ItemData itemData = DBC_ItemData.GetData(itemIdlist[0], true);

        return itemData;
    }

    /// <summary>
    /// Treats the player as male only when the row's gender check is set and Char_ID is 200.
    /// </summary>
    private bool IsGenderGirl(DBC_QuestStepTable dbcQuestStepTable)
    {
        if (dbcQuestStepTable.IsGenderCheck)
        {
            if (RsGlobalUserMgr.Get.MyData.Char.Char_ID == 200) // 남자
                return false;
            else
                return true;
        }

        return true;
    }
}
