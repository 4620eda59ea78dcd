/*
 * Shows the item after a dye and keeps its item id, result colour id and both skin colour ids for
 * sharing to the timeline. OK returns to the dye main window with the dye stack chosen there, or
 * falls back to the first colour potion in the inventory. If no potion is left, it shows a message
 * and ends Dye mode.
 */
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;

/// <summary>
/// 코팅 결과 창
/// </summary>
[ContextLink(typeof(CDDye))]
public class RsUIWindowDyeResult : RsUIWindow
{
	public RsUIBaseItemSlotInfo ResultItem;

	int ItemID = 0;
	int ColorId = 0;
	int SkinColorAId = 0;
	int SkinColorBId = 0;
	CDInventoryUniqItem mUniqItem = null;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

		SetContext(CDDye.Get);
	}

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}

	public void OpenDyeResultUI(CDInventoryUniqItem Item, int colorid)
	{
		this.ShowWindow();

		CDDye.Get.IsBtnShare = true;

		mUniqItem = Item;
		ItemID = Item.Item_ID;
		ColorId = colorid;
		// Copies the item's colours now, so a share posts the values from this result.
		SkinColorAId = Item.SkinColorIdA;
		SkinColorBId = Item.SkinColorIdB;

        ResultItem.SetItemSlot(Item, 1);
	}
	
    public void OnClickOk()
    {
		CDInventoryStackItem DyeItem_Stack = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItem(RsUIMode.WindowDyeMain.SelectDyeItem_ClientKey);
        if (DyeItem_Stack == null)
        {
            // The selected stack may have been used up by this dye, so the first remaining colour
            // potion stack is taken instead.
            List<CDInventoryStackItem> itemList = RsGlobalUserMgr.Get.MyData.Inventory.UpdateInventoryByItemUseAloneType(Type_ItemUseAloneType.COLORPOTION);
            if (itemList.Count > 0)
                DyeItem_Stack = itemList[0];
            else
            {
                RsString.MsgBox(Ref_MessageBox.Dressroom_Exit_Move_To_Dye_Failed);
                RsUIMode.End(eRsUIMode.Dye, RsUIMode.eOption.useWindowTask);
                return;
            }
        }

        RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.Dye_Main, true);
        RsUIMode.WindowDyeMain.OpenDyeItemUI(DyeItem_Stack);
    }

	public void OnClickItemInfo()
	{
		RsUIMode.WindowItemInfo.ShowItemInfo(mUniqItem, false);
	}

	public void OnButton_Share()
	{
		GameFeed_DyeColor gameFeed = new GameFeed_DyeColor();
        gameFeed.ColorId = ColorId;
		gameFeed.SkinColorAId = SkinColorAId;
		gameFeed.SkinColorBId = SkinColorBId;

		RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Dye(Ref_GameFeed.DYE, ItemID, gameFeed);
	}
}
