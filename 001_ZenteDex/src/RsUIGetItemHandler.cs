/*
 * Button handlers that pass the inspector-set QuickMove target to RsGetItemMgr.OnClickQuickMove.
 * The data sent is either the item currently shown in the item info or the data from the quest
 * step shortcut window.
 */
using UnityEngine;

using ZenteDex;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUIGetItemHandler : MonoBehaviour {
    public eQuickMove QuickMove;

    public void OnButton_GetItemQuickMove()
    {
        // Without a current item there is no data to move to, so the handler logs an error and
        // stops.
        if(CDItemInfo.Get.CurrentItemData == null)
        {
            RsDebug.LogError("RsUIGetItemHandler.OnButton_GetItemQuickMove() CDItemInfo.Get.CurrentItemData is Null!");
            return;
        }
        RsGetItemMgr.OnClickQuickMove(QuickMove, CDItemInfo.Get.CurrentItemData);
    }

    public void OnButton_QuestQuickMove()
    {
        //퀘스트 NPC창 끄고 가게해달라
        if (RsUIMode.WindowQuestMain.IsShowWindow)
        {
            RsUIMode.WindowQuestMain.OutQuestNpc();
        }

        // The shortcut window supplies the data for the move, so the handler stops if it is
        // closed. The quest NPC view has already been left by then in either case.
        if (!RsUIMode.WindowQuestStepShortcut.IsShowWindow)
        {
            RsDebug.LogError("RsUIGetItemHandler.OnButton_QuestQuickMove() WindowQuestStepShortcut.IsShowWindow == false");
            return;
        }
        // 업그레이드버튼은 아이템인덱스 리스트로 관리된다.
        if (RsUIMode.WindowQuestStepShortcut.GetShortCutType() == Type_ShortcutType.UPGRADESHORTCUT)
            RsGetItemMgr.OnClickQuickMove(QuickMove, RsUIMode.WindowQuestStepShortcut.itemIdlist);
        else
            RsGetItemMgr.OnClickQuickMove(QuickMove, RsUIMode.WindowQuestStepShortcut.GetItemData());
    }
}
