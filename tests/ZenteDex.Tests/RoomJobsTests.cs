using System.Linq;
using UnityEngine;
using Xunit;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

using static ZenteDex.Tests.GameHost;

namespace ZenteDex.Tests
{
	/// <summary>The room's jobs: edit mode, fields, zones, skins, the farm plot, food tables.</summary>
	public class RoomJobsTests : IClassFixture<GameHost>
	{
		readonly GameHost m_Host;

		public RoomJobsTests(GameHost host)
		{
			m_Host = host;
		}

		// a scene object: a blank placeholder whose inspector wiring is filled
		static T SceneObject<T>() where T : Component
		{
			GameObject go = (GameObject)Object.Instantiate(Resources.Load("scene/" + typeof(T).Name));
			go.SetActive(false);
			T c = go.AddComponent<T>();
			go.SetActive(true);
			return c;
		}

		static CDUser My { get { return RsGlobalUserMgr.Get.MyData; } }

		static RsDBUser ServerUser(string userId = null)
		{
			RsDBUser dbUser = null;
			RsGlobalLocalDBMgr.IsLocalDbAvailable = true;	// as the in-process server opens the store
			try { Assert.True(RsNetFunction.GetUserInfo(userId ?? RsNetwork.Get.UserID, ref dbUser)); }
			finally { RsGlobalLocalDBMgr.IsLocalDbAvailable = false; }
			return dbUser;
		}

		// the zone's open window (a touch on the zone's balloon), paid in gold
		string OpenZoneWithGold()
		{
			RsUIMode.WindowZoneOpenReady.ShowZoneOpenReady(102);
			m_Host.Player.RunUntilIdle();
			return m_Host.Do("click RsUIWindowZoneOpenReady OnButton_OpenWithGold");
		}

		void Refused(string screen)
		{
			Assert.Contains("RsUIMessageBox", screen);
			m_Host.Do("click RsUIMessageBox OnButtonCancel");
		}

		// the open window's close button
		void CloseZoneWindow()
		{
			RsUIMode.WindowZoneOpenReady.GetComponentInChildren<RsUIModeHandler>().EndMode();
			m_Host.Player.RunUntilIdle();
			Assert.Equal(eRsUIMode.Room, RsUIMode.Current);
		}

		[Fact]
		public void OpenZone_NeedsLevelAndGold_ThenPaysGoldAndItemsOnce()
		{
			new GameHost();	// a new user: level 1, 5 x 1001, 1000 gold; zone 102 (level 2, 5 x 1001, 300 gold) locked
			Refused(OpenZoneWithGold());
			CloseZoneWindow();
			Cheat("ulv.2");
			Cheat("gold.-" + My.Profile.Gold);
			Refused(OpenZoneWithGold());
			CloseZoneWindow();
			Assert.False(My.Home.IsCheckZoneOpen(102));

			Cheat("gold.1000");
			OpenZoneWithGold();
			m_Host.Do("click RsUIWindowZoneOpenResult OnButton_Confirm");
			Assert.Equal(eRsUIMode.Room, RsUIMode.Current);
			Assert.True(My.Home.IsCheckZoneOpen(102));
			Assert.Equal(700, My.Profile.Gold);
			Assert.Equal(0, My.Inventory.GetItemCount(1001));
			Assert.NotNull(ServerUser().Home.FieldDic[1].GetZone(102));

			// the server refuses the open zone a second time and takes nothing
			RsTask.Get.Request(RsRequest._OpenZone(1, 102, Ref_PriceType.GOLD));
			Refused(m_Host.Do("show"));
			m_Host.Do("click RsUIWindowZoneOpenResult OnButton_Confirm");
			Assert.Equal(700, ServerUser().Profile.Gold);
		}

		[Fact]
		public void ChangeField_MovesToTheOtherFieldAndBack()
		{
			RsUIFieldListHandler handler = new GameObject("FieldList").AddComponent<RsUIFieldListHandler>();
			handler.ChangeField();
			m_Host.Player.RunUntilIdle();
			Assert.Equal(2, My.Home.CurrentFieldID);
			Assert.Equal(2, RsFieldTileMgr.Get.FieldID);
			Assert.Equal(2, ServerUser().Home.CurrentFieldID);
			Assert.Empty(ObjectManager.instance.GetFurnituresByItemId(2001));
			handler.ChangeField();
			m_Host.Player.RunUntilIdle();
			Assert.Equal(1, My.Home.CurrentFieldID);
			Assert.Equal(1, ServerUser().Home.CurrentFieldID);
			Assert.Single(ObjectManager.instance.GetFurnituresByItemId(2001));
		}

		// the farm plot of field 1 (item 2001; farm 1: 5 gold, 60 s, 1 cash to finish, gives 3 x 1001 and 10 exp)
		static RsPlacementObject Plot() { return ObjectManager.instance.GetFurnituresByItemId(2001).Single(); }
		static CDFarm Farm { get { return Plot().contextData.CurrentFarm; } }
		// still growing: the first stage lasts only 3 of the 60 s, and the client's timer runs with the frames
		static void Growing() { Assert.Contains(Farm.CurrentStatus, new[] { CDFarm.eStatus.Produce1, CDFarm.eStatus.Produce2 }); }
		static RsDBFieldObject ServerPlot() { return ServerUser().Home.GetFieldObjectByUniqueKey(Plot().contextData.FieldObject_UniqueKey); }

		// what the farming bottom list does when a seed is dragged onto the plot
		bool Plant()
		{
			Assert.True(RsRequest.Start_Farming_Select());
			bool selected = RsRequest.Do_Farming_Select_One(Plot(), 1, 2001);
			Assert.True(RsRequest.End_Farming_Select(0));
			m_Host.Player.RunUntilIdle();
			return selected;
		}

		// the progress window's finish-now button (the player's touch on a growing plot opens it)
		string FinishNow()
		{
			RsUIMode.WindowFarmingProgress.ShowFarmInfo(Plot());
			return m_Host.Do("click RsUIWindowFarmingProgress OnImmediateHarvest");
		}

		// what the gather tool does when dragged over the plot
		void Harvest()
		{
			Assert.True(RsRequest.Start_Farming_Harvest());
			Assert.True(RsRequest.Do_Farming_Harvest_One(Plot()));
			Assert.True(RsRequest.End_Farming_Harvest(0));
			Assert.True(GameHost.PumpUntil(() => RsRequest.HarvestDirectionCount == 0));
			m_Host.Player.RunUntilIdle();
		}

		void GrownCrop()
		{
			if (Farm.Farm_ID == 0)
				Assert.True(Plant());
			if (Farm.CurrentStatus != CDFarm.eStatus.Complete)
			{
				Cheat("cash_f.1");
				Assert.Contains("RsUIMessageBox", FinishNow());
				m_Host.Do("click RsUIMessageBox OnButtonOk");
				Assert.Equal(CDFarm.eStatus.Complete, Farm.CurrentStatus);
			}
		}

		void EmptyPlot()
		{
			if (Farm.Farm_ID != 0)
			{
				GrownCrop();
				Harvest();
			}
		}

		[Fact]
		public void Farm_PlantingACrop_PaysTheSeedAndStartsGrowing()
		{
			EmptyPlot();
			long gold = My.Profile.Gold;
			Assert.True(Plant());
			Assert.Equal(1, Farm.Farm_ID);
			Growing();
			Assert.Equal(gold - 5, My.Profile.Gold);
			Assert.Equal(1, ServerPlot().FarmInfo.Farm_ID);
		}

		[Fact]
		public void Farm_FinishNow_PaysCashAndCompletesTheCrop()
		{
			EmptyPlot();
			Assert.True(Plant());
			Cheat("cash_f.1");
			long cash = My.Profile.Cash;
			Assert.Contains("RsUIMessageBox", FinishNow());
			m_Host.Do("click RsUIMessageBox OnButtonOk");
			Assert.Equal(CDFarm.eStatus.Complete, Farm.CurrentStatus);
			Assert.Equal(cash - 1, My.Profile.Cash);
			Assert.Equal(eRsFarmState.Complete, ServerPlot().FarmInfo.FarmState);
		}

		[Fact]
		public void Farm_Harvest_GivesTheCropAndExpAndFreesThePlot()
		{
			EmptyPlot();
			GrownCrop();
			int crops = My.Inventory.GetItemCount(1001);
			int exp = My.LevelInfo.UserExp, level = My.LevelInfo.UserLevel;
			Harvest();
			Assert.Equal(crops + 3, My.Inventory.GetItemCount(1001));
			Assert.True(My.LevelInfo.UserExp == exp + 10 || My.LevelInfo.UserLevel > level);
			Assert.Equal(0, Farm.Farm_ID);
			Assert.Null(ServerPlot().FarmInfo);
		}

		[Fact]
		public void Farm_WithoutMoney_PlantingAndFinishingNowAreRefused()
		{
			EmptyPlot();
			Cheat("gold.-" + My.Profile.Gold);
			Assert.False(Plant());
			Refused(m_Host.Do("show"));
			Assert.Equal(0, Farm.Farm_ID);
			Assert.Null(ServerPlot().FarmInfo);

			Cheat("gold.5");
			Assert.True(Plant());
			Cheat("cash_f.-" + My.Profile.Cash);
			Assert.Contains("RsUIMessageBox", FinishNow());
			Refused(m_Host.Do("click RsUIMessageBox OnButtonOk"));	// the not-enough-cash message
			Growing();
			Assert.Equal(eRsFarmState.Producing, ServerPlot().FarmInfo.FarmState);
		}

		// the long press on a furniture: the room's edit mode with the bottom edit window
		RsUIWindowRoomBottomEdit BeginEdit(int itemId)
		{
			ObjectManager.instance.GetFurnituresByItemId(itemId).First().EditModeOn();
			m_Host.Player.RunUntilIdle();
			Assert.Equal(eRsUIMode.RoomEdit, RsUIMode.Current);
			return RsUIMode.WindowRoomBottomEdit;
		}

		// the edit window's complete button
		void CompleteEdit()
		{
			RsUIMode.WindowRoomBottomEdit.GetComponentsInChildren<RsUIRoomEditHandler>()
				.Single(b => b.type == RsUIRoomEditHandler.RoomEditButtonType.EditComplete).SendMessage("OnClick");
			m_Host.Player.RunUntilIdle();
			Assert.Equal(eRsUIMode.Room, RsUIMode.Current);
		}

		// an inventory item dropped into the room in edit mode; returns the new field object
		CDFieldObject PlaceFromInventory(int itemId)
		{
			Cheat("item." + itemId + ".1");
			RsUIWindowRoomBottomEdit edit = BeginEdit(2001);
			Assert.True(edit.OnEdit_InvenToFieldObjectStart(CDEditMode.Get.EditInventory.GetStackItem(itemId).Item_ClientKey));
			var before = My.Home.CurrentField.FieldObjectList.Select(o => o.FieldObject_UniqueKey).ToList();
			CompleteEdit();
			return My.Home.CurrentField.FieldObjectList.Single(o => o.Item_ID == itemId && !before.Contains(o.FieldObject_UniqueKey));
		}

		[Fact]
		public void EditRoom_StoresAFurnitureAndPlacesOneFromTheInventory()
		{
			Cheat("item.2301.1");
			CDFieldObject table = My.Home.CurrentField.FieldObjectList.First(o => o.Item_ID == 2101);
			int tables = My.Inventory.GetItemCount(2101), dishes = My.Inventory.GetItemCount(2301);
			RsUIWindowRoomBottomEdit edit = BeginEdit(2101);
			Assert.True(edit.OnEdit_FieldObjectToInven(table.FieldObject_ClientKey));	// dragged onto the edit inventory
			Assert.True(edit.OnEdit_InvenToFieldObjectStart(CDEditMode.Get.EditInventory.GetStackItem(2301).Item_ClientKey));
			CompleteEdit();

			Assert.Null(My.Home.GetFieldObjectByFieldObjectUniqueKey(table.FieldObject_UniqueKey));
			Assert.Equal(tables + 1, My.Inventory.GetItemCount(2101));
			Assert.Equal(dishes - 1, My.Inventory.GetItemCount(2301));
			CDFieldObject food = My.Home.CurrentField.FieldObjectList.Last(o => o.Item_ID == 2301);
			Assert.NotNull(ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(food.FieldObject_UniqueKey));
			RsDBUser server = ServerUser();
			Assert.Null(server.Home.GetFieldObjectByUniqueKey(table.FieldObject_UniqueKey));
			Assert.Equal(2, server.Home.GetFieldObjectByUniqueKey(food.FieldObject_UniqueKey).RemainCount);
			Assert.Equal(tables + 1, server.Inventory.GetItemCount(2101, server));
		}

		[Fact]
		public void ChangeRoomSkin_PutsAFloorSkinOnTheZone()
		{
			Cheat("item.2401.1");
			int skins = My.Inventory.GetItemCount(2401);
			BeginEdit(2001);
			RsUIRoomSkinSlot slot = SceneObject<RsUIRoomSkinSlot>();	// the skin slot of zone 101
			slot.MyZoneId = 101;
			m_Host.Player.RunUntilIdle();
			slot.SetItemSlot_Floor(CDEditMode.Get.EditInventory.GetStackItem(2401));	// the skin dropped on it
			m_Host.Do("click RsUIMessageBox OnButtonOk");
			CompleteEdit();

			CDSkinItem skin;
			Assert.True(My.Home.CurrentField.GetSkinItem(101, Type_ItemPlaceSkinType.FLOORSKIN, out skin));
			Assert.Equal(2401, skin.Item_ID);
			Assert.Equal(skins - 1, My.Inventory.GetItemCount(2401));
			RsDBSkinItem dbSkin;
			Assert.True(ServerUser().Home.FieldDic[1].GetSkinItem(101, Type_ItemPlaceSkinType.FLOORSKIN, out dbSkin));
			Assert.Equal(2401, dbSkin.Item_ID);
		}

		[Fact]
		public void EatFood_AtAFollowedFriendsTable_GivesTheRewardOnce()
		{
			string friendId = RsNetwork.Get.UserID;
			long dish = PlaceFromInventory(2301).FieldObject_UniqueKey;	// 2 servings; a guest gets 1 heart and 1 x 1002
			RsPlacementObject own = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(dish);
			Assert.False(RsRequest.Do_Eat_Food(own));	// not at home
			new GameHost();	// a new user follows the friend and visits
			RsTask.Get.Request(RsRequest._Edit_Friend(friendId, REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend));
			m_Host.Player.RunUntilIdle();
			m_Host.Do("click RsUIMessageBox OnButtonOk");	// the follow's success message: left open, a later Ok could land on it
			RsTask.Get.Request(RsRequest._User_Visit(friendId));
			m_Host.Player.RunUntilIdle();
			Assert.True(ObjectManager.instance.isFriendHome);
			RsPlacementObject food = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(dish);
			long hearts = My.Profile.Heart;
			int items = My.Inventory.GetItemCount(1002);

			RsUIPanelFieldBalloon.Get.OnClick_DefaultBalloonIcon(Ref_BalloonIconType.FRIENDFOOD, food.FieldObject_ClientKey);
			m_Host.Player.RunUntilIdle();
			Assert.Equal(hearts + 1, My.Profile.Heart);
			Assert.Equal(items + 1, My.Inventory.GetItemCount(1002));
			Assert.Equal(1, RsGlobalUserMgr.Get.FriendData.Home.GetFieldObjectByFieldObjectUniqueKey(dish).RemainCount);
			Assert.Equal(1, ServerUser(friendId).Home.GetFieldObjectByUniqueKey(dish).RemainCount);

			// the same dish is not eaten twice
			Assert.False(RsRequest.Do_Eat_Food(food));
			Assert.Equal(hearts + 1, ServerUser().Profile.Heart);
			m_Host.Do("click RsUIWindowFriendRoomTop OnMyRoom");
			Assert.False(ObjectManager.instance.isFriendHome);
		}

		[Fact]
		public void PutAwayPlate_RemovesTheDish()
		{
			CDFieldObject food = PlaceFromInventory(2301);
			long hearts = My.Profile.Heart;
			RsRequest.Do_GetFoodInfos(food.FieldObject_UniqueKey);	// the touch on a dish
			m_Host.Player.RunUntilIdle();
			Assert.Contains("RsUIMessageBox", m_Host.Do("click RsUIWindowItemInfo OnButton_FoodRemove"));
			m_Host.Do("click RsUIMessageBox OnButtonOk");
			Assert.Null(My.Home.GetFieldObjectByFieldObjectUniqueKey(food.FieldObject_UniqueKey));
			Assert.Null(ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(food.FieldObject_UniqueKey));
			Assert.Equal(hearts, My.Profile.Heart);	// nobody ate from it
			Assert.Null(ServerUser().Home.GetFieldObjectByUniqueKey(food.FieldObject_UniqueKey));
		}
	}
}
