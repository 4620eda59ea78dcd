using System.Linq;
using Xunit;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

using static ZenteDex.Tests.GameHost;

namespace ZenteDex.Tests
{
	/// <summary>The room's jobs, by the player's typed lines: edit mode, buying while editing, fields, zones, skins, view mode, the farm plot, food tables.</summary>
	public class RoomJobsTests : IClassFixture<GameHost>
	{
		readonly GameHost m_Host;

		public RoomJobsTests(GameHost host)
		{
			m_Host = host;
		}

		static CDUser My { get { return RsGlobalUserMgr.Get.MyData; } }

		// the typed lines in turn; the screen after the last
		string Do(params string[] lines)
		{
			string screen = null;
			foreach (string line in lines)
				screen = m_Host.Do(line);
			return screen;
		}

		// the name of the control or slot whose labels hold the text ("RsUILayoutInventorySlot#2")
		static string Control(string screen, string text)
		{
			return screen.Split('\n').Select(l => l.Trim()).First(l => l.Contains('"' + text + '"')).Split(':')[0];
		}

		static RsDBFieldObject ServerObject(int itemId, string userId = null)
		{
			return Server(userId).Home.FieldDic[1].GetFieldObjectsByItemId(itemId).SingleOrDefault();
		}

		// a long press on a furniture starts the edit mode with it chosen
		void BeginEdit(string furniture)
		{
			string screen = Do("touch " + furniture + " hold");
			Assert.Contains("RsUIWindowRoomBottomEdit", screen);
			Assert.Contains("RsUIWindowObjectCircleUI", screen);
		}

		// an inventory item placed in the room through the edit mode; the edit is completed
		void PlaceFromInventory(int itemId)
		{
			Cheat("item." + itemId + ".1");
			BeginEdit("Item_2111");
			string screen = Do("click RsUIWindowObjectCircleUI CancelButton");
			Do("click RsUIWindowRoomBottomEdit " + Control(screen, "Item " + itemId), "click RsUIWindowItemInfo Use",
				"click RsUIWindowObjectCircleUI ComfirmButton", "click RsUIWindowRoomBottomEdit EditComplete");
		}

		[Fact]
		public void EditRoom_MovesAndFlipsAFurnitureOntoTheFloor_NotOntoAnother()
		{
			new GameHost();	// a new user's room: 2111 at (8, 2), Item 3099 (2 x 2) at (2, 2), the floor (0, 0)-(9, 19)
			BeginEdit("Item_2111");
			Assert.Contains("ComfirmButton: (disabled)", Do("drag RsUIWindowObjectCircleUI DragArea_BG Item_3099"));	// onto Item 3099's tile
			Assert.Contains("RsUIWindowObjectCircleUI", Do("click RsUIWindowObjectCircleUI ComfirmButton"));	// no click: still held
			Do("drag RsUIWindowObjectCircleUI DragArea_BG Floor_101", "click RsUIWindowObjectCircleUI FlipButton", "click RsUIWindowObjectCircleUI ComfirmButton");	// the floor's middle tile
			Assert.Contains("RsUIWindowMainMenu", Do("click RsUIWindowRoomBottomEdit EditComplete"));

			RsDBFieldObject server = ServerObject(2111);
			Assert.Equal(4, server.baseTileCoord_X);
			Assert.Equal(9, server.baseTileCoord_Y);
			Assert.True(server.isFlip);
		}

		[Fact]
		public void EditRoom_StoresAFurnitureAndPlacesItBack()
		{
			new GameHost();
			BeginEdit("Item_2101");
			string screen = Do("click RsUIWindowObjectCircleUI KeepButton");
			Assert.DoesNotContain("Item_2101", screen.Split('\n').Last());	// off the field, into the edit inventory
			Assert.Contains("\"Item 2101\"", screen);
			screen = Do("click RsUIWindowRoomBottomEdit EditComplete");
			Assert.DoesNotContain("Item_2101", screen.Split('\n').Last());
			Assert.Null(ServerObject(2101));
			Assert.Equal(1, Server().Inventory.GetItemCount(2101, Server()));

			BeginEdit("Item_2111");
			screen = Do("click RsUIWindowObjectCircleUI CancelButton");
			Do("click RsUIWindowRoomBottomEdit " + Control(screen, "Item 2101"), "click RsUIWindowItemInfo Use", "click RsUIWindowObjectCircleUI ComfirmButton");
			Assert.Contains("Item_2101", Do("click RsUIWindowRoomBottomEdit EditComplete").Split('\n').Last());
			Assert.NotNull(ServerObject(2101));
			Assert.Equal(0, Server().Inventory.GetItemCount(2101, Server()));
		}

		[Fact]
		public void EditRoom_StoresTwoAlikeFurnituresAndPlacesBothBack()
		{
			new GameHost();
			PlaceFromInventory(2101);	// a second 2101 beside the room's own
			BeginEdit("Item_2101");
			Do("click RsUIWindowObjectCircleUI KeepButton");
			BeginEdit("Item_2101");
			string screen = Do("click RsUIWindowObjectCircleUI KeepButton");
			Do("click RsUIWindowRoomBottomEdit " + Control(screen, "Item 2101"), "click RsUIWindowItemInfo Use", "click RsUIWindowObjectCircleUI ComfirmButton");
			screen = Do("show");
			Do("click RsUIWindowRoomBottomEdit " + Control(screen, "Item 2101"), "click RsUIWindowItemInfo Use", "click RsUIWindowObjectCircleUI ComfirmButton");
			Assert.Contains("RsUIWindowMainMenu", Do("click RsUIWindowRoomBottomEdit EditComplete"));
			Assert.Equal(2, Server().Home.FieldDic[1].GetFieldObjectsByItemId(2101).Count());
			Assert.Equal(0, Server().Inventory.GetItemCount(2101, Server()));
		}

		[Fact]
		public void EditRoom_SellsAFurniture()
		{
			new GameHost();	// 1000 gold; 2111 sells for 10; the request board is neither sold nor stored
			BeginEdit("Item_2503");
			string screen = Do("click RsUIWindowObjectCircleUI SellButton");
			Assert.Contains("SellButton: (disabled)", screen);
			Assert.DoesNotContain("RsUIWindowPopupItemSell", screen);
			Assert.Contains("KeepButton: (disabled)", screen = Do("click RsUIWindowObjectCircleUI KeepButton"));
			Assert.Contains("Item_2503", screen.Split('\n').Last());
			Do("click RsUIWindowObjectCircleUI CancelButton");
			BeginEdit("Item_2111");
			Assert.Contains("RsUIWindowPopupItemSell", Do("click RsUIWindowObjectCircleUI SellButton"));
			Do("click RsUIWindowPopupItemSell Sell");
			Assert.Contains("RsUIWindowRoomTop: \"1\" \"1010\"", Do("click RsUIWindowRoomBottomEdit EditComplete"));
			Assert.Null(ServerObject(2111));
			Assert.NotNull(ServerObject(2503));
			Assert.Equal(1010, Server().Profile.Gold);
		}

		[Fact]
		public void ShopEdit_BuysAndPlacesADishWhileEditing()
		{
			new GameHost();
			string screen = Do("click RsUIWindowMainMenu Shop");
			screen = Do("click RsUIWindowShop " + Control(screen, "Item 2301"));	// goods bought in the edit mode: the placement circle
			Assert.Contains("RsUIWindowShopEditCircle", screen);
			Assert.Contains("RsUIWindowShopEditBottom", screen);
			Do("click RsUIWindowShopEditCircle ConfirmButton");	// bought where it starts; the circle offers the next one
			Assert.Contains("ConfirmButton: (disabled)", Do("drag RsUIWindowShopEditCircle DragArea_BG Item_2501"));	// onto the NPC shop
			Do("click RsUIWindowShopEditCircle ConfirmButton", "click RsUIWindowShopEditCircle CancelButton");
			screen = Do("click RsUIWindowShop Close");
			Assert.Contains("RsUIWindowRoomTop: \"1\" \"960\"", screen);
			Assert.Contains("Item_2301", screen.Split('\n').Last());
			RsDBFieldObject bought = ServerObject(2301);
			Assert.Equal(4, bought.baseTileCoord_X);	// on the floor's middle tile, not its corner
			Assert.Equal(9, bought.baseTileCoord_Y);
			Assert.Equal(960, Server().Profile.Gold);
		}

		[Fact]
		public void ChangeField_MovesToTheOtherFieldAndBack()
		{
			new GameHost();
			Assert.DoesNotContain("Item_2001", Do("click RsUIWindowMainMenu FieldChange"));
			Assert.Equal(2, My.Home.CurrentFieldID);
			Assert.Equal(2, Server().Home.CurrentFieldID);
			Assert.Contains("Item_2001", Do("click RsUIWindowMainMenu FieldChange"));
			Assert.Equal(1, Server().Home.CurrentFieldID);
		}

		[Fact]
		public void OpenZone_NeedsTheLevel_ACancelledCashOpeningPaysNothing_ThenPaysGoldAndItems()
		{
			new GameHost();	// level 1, 5 x 1001, 1000 gold; zone 102 (level 2, 5 x 1001, 300 gold) locked
			string screen = Do("touch Button_OpenZone(Clone)");
			Assert.Contains("RsUIWindowZoneOpenReady: \"Zone 102\" \"300\"", screen);
			Assert.Contains("RsUILayoutMaterialItemSlot#1: \"Item 1001\" \"Item 1001\" \"5/5\"", screen);	// its material, held of needed
			Assert.Contains("RsUIWindowItemInfo: \"Item 1001\"", Do("click RsUIWindowZoneOpenReady RsUILayoutMaterialItemSlot#1"));
			Do("click RsUIWindowItemInfo CloseWindow");
			Assert.Contains("RsUIMessageBox: \"Zone_Open_Failed\"", Do("click RsUIWindowZoneOpenReady OpenWithGold"));
			Do("click RsUIMessageBox m_Type2_Button_Ok", "click RsUIWindowZoneOpenReady Close");
			Assert.Null(Server().Home.FieldDic[1].GetZone(102));

			Cheat("ulv.2");
			Do("touch Button_OpenZone(Clone)");
			Assert.Contains("RsUIMessageBox: \"Cash_Pay_Ask\"", Do("click RsUIWindowZoneOpenReady OpenWithCash"));
			Assert.Contains("RsUIWindowRoomTop: \"2\" \"1000\" \"20\"", Do("click RsUIMessageBox m_Type2_Button_Cancel", "click RsUIWindowZoneOpenReady Close"));
			Assert.Equal(20, Server().Profile.Cash_Free);
			Do("touch Button_OpenZone(Clone)");
			Assert.Contains("RsUIWindowZoneOpenResult", Do("click RsUIWindowZoneOpenReady OpenWithGold"));
			screen = Do("click RsUIWindowZoneOpenResult Confirm");
			Assert.Contains("RsUIWindowRoomTop: \"2\" \"700\"", screen);
			Assert.DoesNotContain("Button_OpenZone", screen);
			Assert.NotNull(Server().Home.FieldDic[1].GetZone(102));
			Assert.Equal(0, Server().Inventory.GetItemCount(1001, Server()));
		}

		[Fact]
		public void ChangeRoomSkin_PutsAFloorSkinOnTheZone()
		{
			new GameHost();
			Cheat("item.2401.1");
			int skins = Server().Inventory.GetItemCount(2401, Server());
			BeginEdit("Item_2111");
			Do("click RsUIWindowObjectCircleUI CancelButton");
			string screen = Do("click RsUIWindowRoomBottomEdit EditSkin");	// the skin items and the zones' skin slots
			Do("click RsUIWindowRoomBottomEdit " + Control(screen, "Item 2401"), "click RsUIWindowItemInfo Use");
			Assert.Contains("RsUIMessageBox: \"Item_Change_Success\"", Do("click RsUIWindowViewmode button_Floor"));
			Assert.Contains("ItemSlot_Floor", Do("click RsUIMessageBox m_Type2_Button_Ok"));
			Do("click RsUIWindowRoomBottomEdit EditComplete");

			RsDBSkinItem skin;
			Assert.True(Server().Home.FieldDic[1].GetSkinItem(101, Type_ItemPlaceSkinType.FLOORSKIN, out skin));
			Assert.Equal(2401, skin.Item_ID);
			Assert.Equal(skins - 1, Server().Inventory.GetItemCount(2401, Server()));
		}

		[Fact]
		public void ViewMode_ShowsTheFlatTilesAndBack()
		{
			new GameHost();
			Assert.Contains("FlatTile(Clone)", Do("click RsUIWindowViewmode CARPET"));
			Assert.Equal(ViewModeType.FLAT, ObjectManager.instance.CurrentViewMode);
			Assert.DoesNotContain("FlatTile(Clone)", Do("click RsUIWindowViewmode FLAT"));
			Assert.Equal(ViewModeType.NORMAL, ObjectManager.instance.CurrentViewMode);
		}

		[Fact]
		public void PutAwayPlate_RemovesTheDish()
		{
			new GameHost();
			PlaceFromInventory(2301);
			Assert.NotNull(ServerObject(2301));
			Assert.Contains("FoodRemove", Do("touch Item_2301"));
			Assert.Contains("RsUIMessageBox: \"Food_Clear_Ask\"", Do("click RsUIWindowItemInfo FoodRemove"));
			Assert.DoesNotContain("Item_2301", Do("click RsUIMessageBox m_Type2_Button_Ok"));
			Assert.Null(ServerObject(2301));
		}

		[Fact]
		public void EatFood_AtAFollowedFriendsTable_GivesTheRewardOnce()
		{
			new GameHost();
			string friendId = RsNetwork.Get.UserID;
			PlaceFromInventory(2301);	// 2 servings; a guest gets 1 heart and 1 x 1002
			new GameHost();	// a new user follows the friend and visits (the friends' jobs, sent as their windows do)
			Run(RsRequest._Edit_Friend(friendId, REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend));
			Do("click RsUIMessageBox m_Type2_Button_Ok");
			Assert.Contains("Button_DefaultBalloonIcon(Clone)", Run(RsRequest._User_Visit(friendId)));	// the dish's balloon
			long hearts = Server().Profile.Heart;

			Assert.DoesNotContain("Button_DefaultBalloonIcon", Do("touch Button_DefaultBalloonIcon(Clone)").Split('\n').Last());	// eaten
			Assert.Equal(hearts + 1, Server().Profile.Heart);
			Assert.Equal(1, Server().Inventory.GetItemCount(1002, Server()));
			Assert.Equal(1, ServerObject(2301, friendId).RemainCount);
			Do("click RsUIWindowFriendRoomTop OnMyRoom");
			Assert.False(ObjectManager.instance.isFriendHome);
		}

		// the farm plot of field 1 (item 2001; farm 1: 5 gold, 60 s, 1 cash to finish, gives 3 x 1001 and 10 exp)
		static RsDBFieldObject ServerPlot() { return ServerObject(2001); }

		// a touch on the empty plot opens the seed list; the seed is dragged onto it
		string Plant()
		{
			Assert.Contains("RsUIWindowFarmingBottomList", Do("touch Item_2001"));
			return Do("drag RsUIWindowFarmingBottomList RsUILayoutFarmingSlot#1 Item_2001");
		}

		// a touch on the growing crop; finish now, paid in cash after the question
		string FinishNow()
		{
			Assert.Contains("RsUIWindowFarmingProgress", Do("touch farm_1"));
			Assert.Contains("RsUIMessageBox", Do("click RsUIWindowFarmingProgress FinishNow"));
			return Do("click RsUIMessageBox m_Type2_Button_Ok");
		}

		[Fact]
		public void Farm_PlantingACrop_PaysTheSeed()
		{
			new GameHost();
			Assert.Contains("RsUIWindowRoomTop: \"1\" \"995\"", Plant());
			Assert.Equal(1, ServerPlot().FarmInfo.Farm_ID);
			Assert.Equal(995, Server().Profile.Gold);
		}

		[Fact]
		public void Farm_FinishNowAndHarvest_PayCashAndGiveTheCrop()
		{
			new GameHost();	// 20 cash, 5 x 1001; 5 exp short of level 2, whose reward is 1 cash
			Cheat("ulv.1.5");
			Plant();
			Assert.Contains("RsUIWindowRoomTop: \"1\" \"995\" \"19\"", FinishNow());
			Assert.Equal(eRsFarmState.Complete, ServerPlot().FarmInfo.FarmState);

			Assert.Contains("RsUIWindowMenuGatherTool", Do("touch farm_1"));
			Do("drag RsUIWindowMenuGatherTool ToolIcon farm_1");
			Assert.True(PumpUntil(() => RsRequest.HarvestDirectionCount == 0));
			string screen = Do("click RsUIWindowLevelUpResult Close");	// the reward's cash flies to the counter
			Assert.Contains("RsUIWindowRoomTop: \"2\" \"995\" \"20\"", screen);
			Assert.Contains("Item_2001", screen.Split('\n').Last());	// the plot is free again
			Assert.Null(ServerPlot().FarmInfo);
			Assert.Equal(8, Server().Inventory.GetItemCount(1001, Server()));
		}

		[Fact]
		public void LevelUpResult_ListsWhatTheLevelOpens()
		{
			new GameHost();	// level 2 opens zone 102 alone
			Cheat("ulv.1.5");
			Plant();
			FinishNow();
			Do("touch farm_1");
			Do("drag RsUIWindowMenuGatherTool ToolIcon farm_1");
			Assert.True(PumpUntil(() => RsRequest.HarvestDirectionCount == 0));
			string screen = Do("show");
			Assert.Contains("RsUILayoutOpenContentsSlot#1/OpenContentsIcon", screen);
			Assert.DoesNotContain("RsUILayoutOpenContentsSlot#2", screen);
			Assert.Contains("RsUIWindowTooltipString: \"Zone 102\"", Do("click RsUIWindowLevelUpResult RsUILayoutOpenContentsSlot#1/OpenContentsIcon"));
		}

		[Fact]
		public void CheatConsole_ListsItsLines_TheNewestLast()
		{
			new GameHost();
			Assert.Contains("\".all ", Line(Do("click RsUIWindowMainMenu Cheat"), "RsUIWindowCheatConsole"));	// the help's lines
			Do("type RsUIWindowCheatConsole m_Input .value");
			string console = Line(Do("click RsUIWindowCheatConsole Send"), "RsUIWindowCheatConsole");
			Assert.Contains("\".invenslot.value\"", console);	// the value commands' list, scrolled to its end
			Assert.DoesNotContain("\".all ", console);
			Do("click RsUIWindowCheatConsole Close");
		}

		[Fact]
		public void Farm_WithoutMoney_PlantingAndFinishingNowAreRefused()
		{
			new GameHost();
			Cheat("gold.-1000");
			Assert.Contains("RsUIMessageBox", Plant());	// not enough gold
			Do("click RsUIMessageBox m_Type2_Button_Cancel");
			Assert.Equal(0, ServerPlot().FarmInfo.Farm_ID);

			Cheat("gold.5");
			Plant();
			Cheat("cash_f.-20");
			Assert.Contains("RsUIWindowRoomTop: \"1\" \"0\" \"0\"", Do("show"));
			Assert.Contains("RsUIMessageBox", FinishNow());	// not enough cash
			Do("click RsUIMessageBox m_Type2_Button_Cancel");
			Assert.Equal(eRsFarmState.Producing, ServerPlot().FarmInfo.FarmState);
		}

		[Fact]
		public void Upgrade_ItsResultWithoutThePass_IsRefusedBeforeTheEndTime()
		{
			new GameHost();	// 2111 upgrades to 2112; the stored end time is put an hour ahead
			Do("touch Item_2111", "click RsUIWindowCraftingDetail Upgrade", "click RsUIWindowItemUpgrade Start");
			EditServer(RsNetwork.Get.UserID, u => u.Home.FieldDic[1].GetFieldObjectsByItemId(2111).Single().UpgradeTime = RsTimeSystem.UtcNow.AddHours(1));

			// the result as the finished object's touch asks it (sent as the window sends it)
			Ref_CmdResult result = Ref_CmdResult.Max;
			RsNetwork.Get.Request<RES_ITEM_UPGRADE_RESULT>(new REQ_ITEM_UPGRADE_RESULT { Field_ID = 1, FieldObject_Uniquekey = ServerObject(2111).FieldObject_UniqueKey },
				(r, res, args) => { result = r; return eCommonResponse.PassThrough; });
			Assert.True(PumpUntil(() => result != Ref_CmdResult.Max));

			Assert.NotEqual(Ref_CmdResult.SUCCESS, result);
			Assert.Equal(eFieldObjectState.UpgradeProgress, ServerObject(2111).FieldObjectState & eFieldObjectState.UpgradeProgress);
			Assert.Null(ServerObject(2112));
		}
	}
}
