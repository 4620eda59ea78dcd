using System;
using System.Linq;
using Xunit;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

using static ZenteDex.Tests.GameHost;

namespace ZenteDex.Tests
{
	/// <summary>
	/// The item and character jobs, played from the room by typed lines: the inventory (item info, sell, use, extend),
	/// crafting at the crafting table, dyeing, the field object's upgrade and its result, the dress room (clothes, body
	/// parts, extend) and the profile (info, today's message, photos).
	/// </summary>
	public class ItemJobsTests : IClassFixture<GameHost>
	{
		readonly GameHost m_Host;

		public ItemJobsTests(GameHost host)
		{
			m_Host = host;
			// each test starts in the room, no message box open
			if (RsUIGlobalCommon.Get.GetMsgBox() != null)
				foreach (RsUIMessageBox box in new System.Collections.Generic.List<RsUIMessageBox>(RsUIGlobalCommon.Get.GetMsgBox().Values))
					box.CloseMsgBox();
			RsUIMode.Begin(eRsUIMode.Room);
			m_Host.Do("show");
		}

		static CDUser My { get { return RsGlobalUserMgr.Get.MyData; } }

		string Do(string line) { return m_Host.Do(line); }

		// the local server's stored values (read anew each time: a stored user shares its items with the store)
		static int Count(int itemId) { RsDBUser user = Server(); return user.Inventory.GetItemCount(itemId, user); }

		static long Money(Ref_PriceType type) { RsDBUser user = Server(); return type == Ref_PriceType.GOLD ? user.Profile.Gold : user.Profile.Cash_Free; }

		// the first list slot of that type showing these labels
		static string Slot(string screen, string type, string labels)
		{
			string line = screen.Split('\n').Select(l => l.Trim()).First(l => l.StartsWith(type + "#") && l.Contains(labels));
			return line.Substring(0, line.IndexOf(':'));
		}

		// how many slots of that type the screen shows
		static int SlotCount(string screen, string type)
		{
			return screen.Split('\n').Count(l => System.Text.RegularExpressions.Regex.IsMatch(l.Trim(), "^" + type + @"#\d+:"));
		}

		static string Stack(int count, int itemId) { return "\"Item " + itemId + "\" \"" + count + "\""; }

		// the inventory's slot of a stack item (held twice or more, so its count shows), clicked: the item's info window
		string ShowInfo(int itemId)
		{
			string screen = Do("click RsUIWindowMainMenu Inventory");
			return Do("click RsUIWindowInventory " + Slot(screen, "RsUILayoutInventorySlot", Stack(My.Inventory.GetItemCount(itemId), itemId)));
		}

		[Fact]
		public void Inventory_InfoThenSell_PaysTheSellPriceOfTheChosenCount()
		{
			Cheat("item.1001.4");
			int count = Count(1001), price = DBC_ItemData.GetData(1001).SellPriceValue;
			long gold = Server().Profile.Gold;

			Assert.Contains("\"Item 1001\" \"" + count + "\"", Line(ShowInfo(1001), "RsUIWindowItemInfo:"));
			Do("click RsUIWindowItemInfo Sell");
			Assert.Contains("\"2\" \"" + 2 * price + "\"", Line(Do("click RsUIWindowPopupItemSell Plus"), "RsUIWindowPopupItemSell:"));
			Slot(Do("click RsUIWindowPopupItemSell Sell"), "RsUILayoutInventorySlot", Stack(count - 2, 1001));

			Assert.Contains("\"" + (gold + 2 * price) + "\"", Line(Do("click RsUIWindowInventory Close"), "RsUIWindowRoomTop:"));
			Assert.Equal(count - 2, Count(1001));
			Assert.Equal(gold + 2 * price, Server().Profile.Gold);
		}

		[Fact]
		public void Inventory_UseAnItem_AfterConfirmingConsumesOne()
		{
			Cheat("item.4101.3");
			int count = Count(4101);

			Assert.Contains("\"Item 4101\" \"" + count + "\"", Line(ShowInfo(4101), "RsUIWindowItemInfo:"));
			Assert.Contains("Item_Use_Ask", Do("click RsUIWindowItemInfo Use"));
			Slot(Do("click RsUIMessageBox m_Type2_Button_Ok"), "RsUILayoutInventorySlot", Stack(count - 1, 4101));

			Assert.Equal(count - 1, Count(4101));
		}

		[Fact]
		public void Inventory_SellingAWholeStack_LeavesNoSlotShowingTheItem()
		{
			Cheat("item.1002.2");
			ShowInfo(1002);
			Do("click RsUIWindowItemInfo Sell");
			for (int n = Count(1002); n > 1; n--)
				Do("click RsUIWindowPopupItemSell Plus");

			Assert.DoesNotContain(Do("click RsUIWindowPopupItemSell Sell").Split('\n'), l => l.Contains("RsUILayoutInventorySlot#") && l.Contains("Item 1002"));
			Assert.Equal(0, Count(1002));
		}

		// the extension popup's button; a cash price is confirmed first
		string Extend(Ref_PriceType priceType)
		{
			string screen = Do("click RsUIWindowPopupExtend Extend");
			if (priceType != Ref_PriceType.CASH)
				return screen;
			Assert.Contains("Cash_Pay_Ask", Line(screen, "RsUIMessageBox:"));
			return Do("click RsUIMessageBox m_Type2_Button_Ok");
		}

		[Fact]
		public void Inventory_Extend_PaysTheNextStep_AndShowsItsSlots()
		{
			Cheat("gold.1000");
			Cheat("cash_f.20");
			DBC_InventoryExpandData next = DBC_InventoryExpandData.GetData(Server().Inventory.InventorySlotExpandID + 1);
			long money = Money(next.BuyPriceType);

			Do("click RsUIWindowMainMenu Inventory");
			string popup = Line(Do("click RsUIWindowInventory m_InventoryExtendButton"), "RsUIWindowPopupExtend:");
			Assert.Contains("\"" + next.AddCnt + "\" \"" + next.BuyPriceValue + "\"", popup);
			string screen = Extend(next.BuyPriceType);

			Assert.Equal(next.MaxCnt, SlotCount(screen, "RsUILayoutInventorySlot"));
			Assert.Equal(next.InvenId, Server().Inventory.InventorySlotExpandID);
			Assert.Equal(money - next.BuyPriceValue, Money(next.BuyPriceType));
		}

		// the crafting table is touched, then its first recipe's slot: the recipe's make window
		string OpenRecipe()
		{
			Assert.Contains("RsUILayoutCraftingDetailSlot#1: \"Item 1101\"", Do("touch Item_2101"));
			return Do("click RsUIWindowCraftingDetail RsUILayoutCraftingDetailSlot#1");
		}

		[Fact]
		public void Crafting_MakesTheRecipe_PayingMaterialsAndGold()
		{
			Cheat("item.1001,1002.2,1");
			Cheat("gold.100");
			DBC_CraftingData craft = DBC_CraftingData.GetData(1);
			int product = Count(1101), material = Count(1001), other = Count(1002);
			long gold = Server().Profile.Gold;

			Assert.Contains("\"1\" \"" + craft.CraftPriceValue + "\"", Line(OpenRecipe(), "RsUIWindowCraftingMake:"));
			Assert.Contains("\"" + craft.Name + "\"", Line(Do("click RsUIWindowCraftingMake Make"), "RsUIWindowCraftingResult:"));

			Assert.Equal(product + 1, Count(1101));
			Assert.Equal(material - 2, Count(1001));
			Assert.Equal(other - 1, Count(1002));
			Assert.Equal(gold - craft.CraftPriceValue, Server().Profile.Gold);
		}

		[Fact]
		public void Crafting_AMaterialsInfo_ShowsWhereToGetIt_AndItsButtonMovesThere()
		{
			// the NPC shop sells Item 1002, not Item 1001; both grow on the plot
			OpenRecipe();
			string screen = Do("click RsUIWindowCraftingMake Material1");
			Assert.Equal("GetItemFarm:", Line(screen, "GetItemFarm:"));
			Assert.Equal("", Line(screen, "GetItemShopNpc:"));
			Assert.Contains("\"Item 1002\"", Line(Do("click RsUIWindowCraftingMake Material2"), "RsUIWindowItemInfo:"));

			Assert.Contains("\"Item 1002\"", Line(Do("click RsUIWindowItemInfo GetItemShopNpc"), "RsUILayoutShopNpcSlot#1:"));
		}

		[Fact]
		public void Crafting_TheListsItemNameAndInfoControls_AndTheTopItemsInfo()
		{
			Do("touch Item_2101");
			Assert.Contains("\"Item 1101\"", Line(Do("click RsUIWindowCraftingDetail RsUILayoutCraftingDetailSlot#1/ItemName"), "RsUIWindowTooltipString:"));
			Assert.Contains("\"Item 1001\"", Line(Do("click RsUIWindowCraftingDetail RsUILayoutCraftingDetailSlot#1/ItemInfo"), "Material1:"));
			Assert.Contains("\"Item 1101\"", Line(Do("click RsUIWindowCraftingMake m_TopDataInfo"), "RsUIWindowItemInfo:"));
		}

		[Fact]
		public void Crafting_WithoutEnoughGold_IsRefusedWithTheGamesMessage()
		{
			Cheat("item.1001,1002.2,1");
			Cheat("gold." + (-Server().Profile.Gold));
			int product = Count(1101), material = Count(1001);

			OpenRecipe();
			Assert.Contains("NotEnough_Gold", Line(Do("click RsUIWindowCraftingMake Make"), "RsUIMessageBox:"));

			Assert.Equal(product, Count(1101));
			Assert.Equal(material, Count(1001));
			Assert.Equal(0, Server().Profile.Gold);
		}

		[Fact]
		public void Dye_ColoursTheChosenClothWithOneOfTheDyesColours_AndUsesTheDye_ThenExitLeavesIt()
		{
			Cheat("item.4001.2");
			int dyes = Count(4001);
			long cloth = My.Inventory.GetUniqItemByItemID(3101)[0].Item_UniqueKey;

			// the dye's Use opens the dye window (dye with no cloth chosen does nothing); the cloth's slot there, dye, and
			// dye again in the ready window
			ShowInfo(4001);
			string screen = Do("click RsUIWindowItemInfo Use");
			Assert.DoesNotContain("RsUIWindowDyeReady:", Do("click RsUIWindowDyeMain Dye"));
			Do("click RsUIWindowDyeMain " + Slot(screen, "RsUILayoutInventorySlot", "\"Item 3101\""));
			Assert.Contains("\"Item 3101\"", Line(Do("click RsUIWindowDyeMain Dye"), "RsUIWindowDyeReady:"));
			screen = Do("click RsUIWindowDyeReady Dye");

			int color = Server().Inventory.FindUniqItem(cloth).SkinColorIdA;
			Assert.Contains(color, DBC_ItemData.GetData(4001).DyeColorIdListArray);
			Assert.Contains("\"" + DBC_ColorListData.GetData(color).Name + "\"", Line(screen, "RsUIWindowDyeResult:"));
			Assert.Equal(dyes - 1, Count(4001));

			// Ok closes the result, Exit leaves the dye window
			Assert.DoesNotContain("RsUIWindowDyeResult:", Do("click RsUIWindowDyeResult Ok"));
			Assert.Equal("", Line(Do("click RsUIWindowDyeMain Exit"), "RsUIWindowDye"));
		}

		[Fact]
		public void ItemInfo_AMaterialsInfo_ListsTheRecipesUsingIt_AndARecipesInfoOpensItAtTheCraftingTable()
		{
			Cheat("item.1001.2");
			DBC_CraftingData craft = DBC_CraftingData.GetData(1);
			string screen = ShowInfo(1001);
			Assert.Equal(1, SlotCount(screen, "RsUILayoutCraftingDetailSlot"));
			Assert.Contains("\"Item 1101\"", Line(screen, "RsUILayoutCraftingDetailSlot#1:"));

			screen = Do("click RsUIWindowItemInfo RsUILayoutCraftingDetailSlot#1/ItemInfo");
			Assert.Equal("", Line(screen, "RsUIWindowItemInfo:"));
			Assert.Contains("\"Item 1002\"", Line(screen, "Material2:"));
			Assert.Equal(craft.CraftObjItemId, RsUIMode.WindowCraftingDetail.CurrentCraftingObject.Item_ID);
		}

		[Fact]
		public void ItemInfo_ADyesInfo_ListsItsColours_AMaterialsNone()
		{
			Cheat("item.1001,4001.2,2");
			int[] colors = DBC_ItemData.GetData(4001).DyeColorIdListArray;
			string screen = ShowInfo(4001);
			for (int i = 0; i < colors.Length; i++)
				Assert.Equal("ColorSlot" + (i + 1) + ": \"" + DBC_ColorListData.GetData(colors[i]).Name + "\"", Line(screen, "ColorSlot" + (i + 1) + ":"));
			Assert.Equal("", Line(screen, "ColorSlot" + (colors.Length + 1) + ":"));
			Assert.Contains("\"" + DBC_ColorListData.GetData(colors[0]).Name + "\"", Line(Do("click RsUIWindowItemInfo ColorSlot1"), "RsUIWindowPopupColorInfo:"));

			Assert.Equal("", Line(Do("click RsUIWindowInventory " + Slot(screen, "RsUILayoutInventorySlot", "\"Item 1001\"")), "ColorSlot1:"));
		}

		[Fact]
		public void ItemInfo_TheFoodTablesInfo_ListsWhoAteFromIt()
		{
			// a new user places a dish (item 2301) from the edit mode's inventory
			GameHost owner = new GameHost();
			Cheat("item.2301.1");
			foreach (string line in new[] { "touch Item_2111 hold", "click RsUIWindowObjectCircleUI CancelButton", "click RsUIWindowRoomBottomEdit RsUILayoutInventorySlot#1",
				"click RsUIWindowItemInfo Use", "click RsUIWindowObjectCircleUI ComfirmButton", "click RsUIWindowRoomBottomEdit EditComplete" })
				Do(line);
			Assert.Equal(0, SlotCount(Do("touch Item_2301"), "RsUILayoutFoodEatFriendSlot"));

			// another follows the owner, visits and eats there
			new GameHost();
			foreach (string line in new[] { "click RsUIWindowMainMenu Friend", "click RsUIWindowFriend FriendAdd", "click RsUIWindowFriendAdd SeachFriend", "type RsUIWindowFriendAdd m_SearchInput " + owner.NickName,
				"click RsUIWindowFriendAdd Search", "click RsUIWindowFriendAdd RsUILayoutFriendAddSlot#1", "click RsUIMessageBox m_Type2_Button_Ok",
				"click RsUIWindowFriendAdd RsUILayoutFriendAddSlot#1/Profile", "click RsUIWindowPopupFriendProfile Visit", "touch Button_DefaultBalloonIcon(Clone)" })
				Do(line);

			// the owner logs in again
			GameHost.ToLoginWindow();
			Do("type RsUIWindowLoginMain InputName " + owner.UserID);
			Do("click RsUIWindowLoginMain OnButton_LoginToLocal");
			Assert.Equal(1, SlotCount(Do("touch Item_2301"), "RsUILayoutFoodEatFriendSlot"));
		}

		[Fact]
		public void FoodTable_AnEaterWithNoProfileUrlYet_IsCopied()
		{
			RsDBEater eater = new RsDBEater { UserID = m_Host.UserID };
			Assert.Equal(m_Host.UserID, ((RsDBEater)eater.Clone()).UserID);
		}

		// the upgradeable furniture of the new user's field (item group 2: 2111 to 2114, all shown as Item_2111)
		static CDFieldObject Upgradeable() { return My.Home.CurrentField.GetFieldObjectsByItemGroupId(2)[0]; }

		static DBC_ItemData NextGrade() { return DBC_ItemData.GetData(RsNetGameData.Get.GetNextGradeItemID(2, Upgradeable().ItemData.Grade + 1)); }

		// the clock's part in the upgrade tests: after each frame's answers, the object's running upgrade (the end time the
		// game reads) ends Left from now, so its growth neither runs out while a test plays nor is waited for; Left below
		// zero: the growth is over at the next frame. A scene load (the next user) ends it.
		sealed class UpgradeClock : UnityEngine.MonoBehaviour
		{
			public CDFieldObject Furniture;
			public TimeSpan Left = TimeSpan.FromHours(1);

			void LateUpdate()
			{
				if (Furniture.UpgradeState == eFieldObjectState.UpgradeProgress)
					Furniture.UpgradeTime = RsTimeSystem.UtcNow + Left;
			}
		}

		UpgradeClock m_Clock;

		// the crafting table touched, its upgrade button, then start: the next grade's price and materials are paid; the clock
		// holds the upgrade (each upgrade test signs a new user up first: the furniture at its first grade, no upgrade begun,
		// the gold, material and cash for it held)
		string StartUpgrade()
		{
			m_Clock = new UnityEngine.GameObject("UpgradeClock").AddComponent<UpgradeClock>();
			m_Clock.Furniture = Upgradeable();
			Do("touch Item_2111");
			Assert.Contains("\"Item " + NextGrade().ItemId + "\"", Line(Do("click RsUIWindowCraftingDetail Upgrade"), "RsUIWindowItemUpgrade:"));
			return Do("click RsUIWindowItemUpgrade Start");
		}

		[Fact]
		public void Upgrade_Start_PaysTheNextGrade_AndPutsTheObjectInProgress()
		{
			new GameHost();
			long paid = Server().Profile.Gold - NextGrade().BuyPriceValue;
			string screen = StartUpgrade();

			Assert.Contains("UI_UpgradeProgress(Clone)", Line(screen, "field:"));
			Assert.Contains("\"" + paid + "\"", Line(screen, "RsUIWindowRoomTop:"));
			RsDBUser server = Server();
			Assert.Equal(eFieldObjectState.UpgradeProgress, server.Home.GetFieldObjectByUniqueKey(Upgradeable().FieldObject_UniqueKey).FieldObjectState & eFieldObjectState.UpgradeProgress);
			Assert.Equal(paid, server.Profile.Gold);
		}

		[Fact]
		public void Upgrade_Finished_TouchingTheObjectShowsTheResult_AndReplacesItWithTheNextGrade()
		{
			new GameHost();
			StartUpgrade();
			CDFieldObject obj = Upgradeable();
			DBC_ItemData next = NextGrade();

			// the growth's time passes: the progress balloon gives way to the finished one; the object's touch shows the result
			m_Clock.Left = TimeSpan.FromSeconds(-1);
			EditServer(RsNetwork.Get.UserID, u => u.Home.GetFieldObjectByUniqueKey(obj.FieldObject_UniqueKey).UpgradeTime = RsTimeSystem.UtcNow.AddSeconds(-1));
			Assert.DoesNotContain("UI_UpgradeProgress", Line(Do("show"), "field:"));
			Assert.Contains("\"" + next.Grade + "\"", Line(Do("touch Item_2111"), "RsUIWindowItemUpgradeResult:"));

			Assert.Equal(next.ItemId, Upgradeable().Item_ID);
			RsDBUser server = Server();
			Assert.Null(server.Home.GetFieldObjectByUniqueKey(obj.FieldObject_UniqueKey));
			Assert.Single(server.Home.FieldDic[1].FieldObjectDic.Values, o => o.Item_ID == next.ItemId);
		}

		[Fact]
		public void Upgrade_FinishedAtOnce_FromTheProgressBalloon_PaysThePassPrice()
		{
			new GameHost();
			StartUpgrade();
			DBC_ItemData next = NextGrade();
			int cash = Server().Profile.Cash_Free;

			Assert.Contains("Cash_Pay_Ask", Line(Do("touch UI_UpgradeProgress(Clone)"), "RsUIMessageBox:"));
			Assert.Contains("\"" + next.Grade + "\"", Line(Do("click RsUIMessageBox m_Type2_Button_Ok"), "RsUIWindowItemUpgradeResult:"));

			Assert.Equal(next.ItemId, Upgradeable().Item_ID);
			Assert.Equal(cash - next.PassPriceValue, Server().Profile.Cash_Free);
			Assert.Contains("\"" + (Server().Profile.Cash_Free + Server().Profile.Cash_Pay) + "\"", Line(Do("click RsUIWindowItemUpgradeResult Close"), "RsUIWindowRoomTop:"));
		}

		// the dress room's close button, saving the changes
		string SaveDressRoom()
		{
			Assert.Contains("Dressroom_Exit_Confirm", Line(Do("click RsUIWindowDressRoom Close"), "RsUIMessageBox:"));
			return Do("click RsUIMessageBox m_Type2_Button_Ok");
		}

		[Fact]
		public void DressRoom_TakingOffAndPuttingOnClothes_IsSavedOnTheCharacter()
		{
			long cloth = My.Inventory.GetUniqItemByItemID(3101)[0].Item_UniqueKey;
			Assert.Contains(Server().Char.EquipItemDic.Values, e => e.Item_UniqueKey == cloth);

			// the worn clothes' slot shows the cloth; its info's take-off button, then close with saving
			Do("click RsUIWindowMainMenu Dressroom");
			Assert.Contains("Btn_Item_Takeoff", Line(Do("click RsUIWindowDressRoom Clothes"), "RsUIWindowItemInfo:"));
			Do("click RsUIWindowItemInfo Use");
			SaveDressRoom();
			Assert.DoesNotContain(Server().Char.EquipItemDic.Values, e => e.Item_UniqueKey == cloth);

			// nothing is worn now; the cloth's slot in the dress room list, its info's equip button
			string screen = Do("click RsUIWindowMainMenu Dressroom");
			Assert.DoesNotContain("RsUIWindowItemInfo:", Do("click RsUIWindowDressRoom Clothes"));
			Assert.Contains("Btn_Item_Equip", Line(Do("click RsUIWindowDressRoom " + Slot(screen, "RsUILayoutDressRoomSlot", "\"Item 3101\"")), "RsUIWindowItemInfo:"));
			Do("click RsUIWindowItemInfo Use");
			SaveDressRoom();
			Assert.Contains(Server().Char.EquipItemDic.Values, e => e.Item_UniqueKey == cloth);
		}

		[Fact]
		public void DressRoom_ChangeBodyColour_PaysTheChangePrice_AndSetsThePart()
		{
			Cheat("cash_f.20");
			int part = Server().Char.BodyColorDataID == 10042 ? 10041 : 10042;
			DBC_CharChangeData price = DBC_CharChangeData.GetData(1);
			long money = Money(price.BuyPriceType);

			// the character tab, the body colour tab, the part's slot (its name shows), apply, and the price's confirmation
			Do("click RsUIWindowMainMenu Dressroom");
			Do("click RsUIWindowDressRoom btn_edit");
			string screen = Do("click RsUIWindowDressRoom BodyColor");
			for (int n = 1; n < 10 && !Line(screen, "RsUIWindowTooltipString:").Contains("Part " + part); n++)
				screen = Do("click RsUIWindowDressRoom RsUILayoutCharacterChangeSlot#" + n);
			Assert.Contains("\"Part " + part + "\"", Line(screen, "RsUIWindowTooltipString:"));
			Assert.Contains("Cash_Pay_Ask", Line(Do("click RsUIWindowDressRoom Apply"), "RsUIMessageBox:"));
			Assert.Contains("Esthetic_Change_Success", Do("click RsUIMessageBox m_Type2_Button_Ok"));

			Assert.Equal(part, Server().Char.BodyColorDataID);
			Assert.Equal(money - price.BuyPriceValue, Money(price.BuyPriceType));
		}

		[Fact]
		public void DressRoom_AChangeThePlayerCannotPayFor_IsRefused_AndKeepsThePart()
		{
			SetCash(3);
			int part = Server().Char.BodyColorDataID;
			Req_CharPartChange req = new Req_CharPartChange { priceType = Ref_PriceType.CASH, priceValue = 5 };
			req.charPartChangeInfos.Add(Type_CharPartType.BODYCOLOR, part == 10042 ? 10041 : 10042);

			Assert.NotEqual(Ref_CmdResult.SUCCESS, Send<Res_CharPartChange>(req));
			Assert.Equal(part, Server().Char.BodyColorDataID);
			Assert.Equal(3, Money(Ref_PriceType.CASH));
		}

		[Fact]
		public void DressRoom_Extend_PaysTheNextStep_AndShowsTheSlotCount()
		{
			Cheat("cash_f.20");
			DBC_DressroomExpandData next = DBC_DressroomExpandData.GetData(Server().Inventory.DressRoomExpandDataID + 1);
			long money = Money(next.BuyPriceType);

			Do("click RsUIWindowMainMenu Dressroom");
			Assert.Contains("\"" + next.AddCnt + "\" \"" + next.BuyPriceValue + "\"", Line(Do("click RsUIWindowDressRoom Extend"), "RsUIWindowPopupExtend:"));
			string screen = Extend(next.BuyPriceType);
			Assert.Contains("\"" + next.MaxCnt + "\"", Line(screen, "RsUIWindowDressRoom:"));
			Assert.Equal(next.MaxCnt, SlotCount(screen, "RsUILayoutDressRoomSlot"));

			RsDBUser server = Server();
			Assert.Equal(next.DressroomId, server.Inventory.DressRoomExpandDataID);
			Assert.Equal(next.MaxCnt, server.Inventory.DressRoomSlotCount);
			Assert.Equal(money - next.BuyPriceValue, Money(next.BuyPriceType));
		}

		// the room's profile picture: the player's profile
		string Profile() { return Do("click RsUIWindowRoomTop Profile"); }

		// a birthday picker's slot showing that value tapped: the value comes to the picker's middle, which the window reads
		// (the year's slots come first, then the month's, then the day's: a value's last slot is the day's)
		string Tap(string screen, int value, bool day)
		{
			var slots = screen.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("RsUILayoutTextSlot#") && l.EndsWith(": \"" + value + "\""));
			string slot = day ? slots.Last() : slots.First();
			return Do("click RsUIWindowPopupEdit " + slot.Substring(0, slot.IndexOf(':')));
		}

		[Fact]
		public void Profile_EditInfo_SavesTheGenderAndBirthday_AndRefusesAnImpossibleDate()
		{
			Assert.Contains("\"" + My.Profile.NickName + "\"", Line(Profile(), "RsUIWindowPopupProfile:"));
			Do("click RsUIWindowPopupProfile Edit");
			Do("click RsUIWindowPopupEdit Female");

			// the birthday shown, February, the day picker tapped on to the 31st: refused; then March
			string screen = Tap(Do("click RsUIWindowPopupEdit ShowBirthday"), 2, false);
			for (int day = 3; day <= 31; day += 2)
				screen = Tap(screen, day, true);
			Assert.Contains("Profile_Birthday_Error", Line(Do("click RsUIWindowPopupEdit Edit"), "RsUIMessageBox:"));
			Tap(Do("click RsUIMessageBox m_Type2_Button_Ok"), 3, false);

			Assert.Contains("\"" + (int)RsFriendInfo.eGender.FeMale + "\"", Line(Do("click RsUIWindowPopupEdit Edit"), "RsUIWindowPopupProfile:"));
			RsDBProfile server = Server().Profile;
			Assert.Equal((int)RsFriendInfo.eGender.FeMale, server.Gender);
			Assert.True(server.ShowBirthday);
			Assert.Equal((3, 31), (server.Birthday.Month, server.Birthday.Day));
			Assert.Equal(server.Birthday, My.Profile.Birthday);
			// the reopened profile shows the age
			Do("click RsUIWindowPopupProfile Close");
			Assert.Contains("\"" + RsUtil.GetAgeText(server.Birthday) + "\"", Line(Profile(), "RsUIWindowPopupProfile:"));
		}

		[Fact]
		public void Profile_TodaysMessage_StoresTheTypedMessage()
		{
			Profile();
			Do("click RsUIWindowPopupProfile EditMessage");
			// the characters left fall as the text is typed
			Assert.Contains("\"" + (RsServerConstants.Get.USER_GREETING_TEXT_MAX - 11) + "\"", Line(Do("type RsUIWindowPopupEditMessage m_Input Hello there"), "RsUIWindowPopupEditMessage:"));

			Assert.Contains("\"Hello there\"", Line(Do("click RsUIWindowPopupEditMessage Edit"), "RsUIWindowPopupProfile:"));
			Assert.Equal("Hello there", Server().Profile.TodayMessage);
		}

		[Fact]
		public void Profile_Photo_SetMakeMainAndDelete()
		{
			// the second photo slot's preview: a new photo (the local server hands out one), made the main one, deleted
			Profile();
			Do("click RsUIWindowPopupProfile Photo2");
			string url = Line(Do("click RsUIWindowPopupPhotoPreview Change"), "Photo2:");
			Assert.Equal("Photo2: \"" + Server().Profile.Profile2Url + "\"", url);

			Assert.Contains("Profile_Image_Change", Do("click RsUIWindowPopupPhotoPreview SetMain"));
			Assert.Contains("\"2\"", Line(Do("click RsUIMessageBox m_Type2_Button_Ok"), "RsUIWindowPopupProfile:"));
			Assert.Equal(2, Server().Profile.MainProfileUrlIdx);

			Assert.Contains("Profile_Image_Delete", Do("click RsUIWindowPopupPhotoPreview Delete"));
			string screen = Do("click RsUIMessageBox m_Type2_Button_Ok");
			Assert.Equal("Photo2:", Line(screen, "Photo2:"));
			Assert.Contains("\"0\"", Line(screen, "RsUIWindowPopupProfile:"));
			Assert.Equal(0, Server().Profile.MainProfileUrlIdx);
			Assert.True(string.IsNullOrEmpty(Server().Profile.Profile2Url));
		}

		// a request sent as the windows send theirs; the response's result (a refusal is not passed on to the server-error box)
		Ref_CmdResult Send<RES>(Req_Base req) where RES : Res_Base
		{
			Ref_CmdResult result = Ref_CmdResult.Max;
			RsNetwork.Get.Request<RES>(req, (r, res, args) => { result = r; return eCommonResponse.PassThrough; });
			Assert.True(GameHost.PumpUntil(() => result != Ref_CmdResult.Max));
			return result;
		}

		[Fact]
		public void Extensions_GoOneStepAtATime_ARequestPastTheNextStepChangesNothing()
		{
			Cheat("gold.1000");
			Cheat("cash_f.20");
			RsDBUser before = Server();

			Assert.Equal(Ref_CmdResult.SUCCESS, Send<Res_InvenExpand>(new Req_InvenExpand { expandId = before.Inventory.InventorySlotExpandID + 2 }));
			Assert.Equal(Ref_CmdResult.SUCCESS, Send<Res_DressroomInvenExpand>(new Req_DressroomInvenExpand { expandId = before.Inventory.DressRoomExpandDataID + 2 }));

			RsDBUser after = Server();
			Assert.Equal(before.Inventory.InventorySlotExpandID, after.Inventory.InventorySlotExpandID);
			Assert.Equal(before.Inventory.DressRoomExpandDataID, after.Inventory.DressRoomExpandDataID);
			Assert.Equal(before.Profile.Gold, after.Profile.Gold);
			Assert.Equal(before.Profile.Cash_Free, after.Profile.Cash_Free);
		}

		[Fact]
		public void RefusedSale_OfMoreThanIsHeld_KeepsTheWholeStoredUserUnchanged()
		{
			RsDBUser before = Server();
			CDInventoryUniqItem cloth = My.Inventory.GetUniqItemByItemID(3101)[0];
			Req_ItemSell req = new Req_ItemSell();
			req.sellUniqItems.Add(cloth.Item_UniqueKey, cloth.Item_ID);
			int count = Count(1001);
			req.sellStackItems.Add(1001, count + 1);

			Assert.Equal(Ref_CmdResult.DB_ITEM_FIND_FAILED, Send<Res_ItemSell>(req));
			RsDBUser after = Server();
			Assert.NotNull(after.Inventory.FindUniqItem(cloth.Item_UniqueKey));
			Assert.Equal(count, Count(1001));
			Assert.Equal(before.Profile.Gold, after.Profile.Gold);
		}
	}
}
