using UnityEngine;
using Xunit;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

using static ZenteDex.Tests.GameHost;

namespace ZenteDex.Tests
{
	/// <summary>The item jobs: crafting, field-object upgrade, selling, using, dyeing, inventory and dress-room extension, dressing and body parts.</summary>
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

		static RsPlacementObject Furniture(CDFieldObject obj) { return ObjectManager.instance.GetFurnitureByClientKey(obj.FieldObject_ClientKey); }

		// the crafting table is tapped: the character goes there and its recipes open (RsFieldActionCtrl.DoCrafting);
		// then the recipe's slot (RsUILayoutCraftingDetailSlot.DrawItemClick) and Make
		string Craft(DBC_CraftingData craft)
		{
			Furniture(My.Home.FindFieldObjectsByItemID(craft.CraftObjItemId)[0]).OnReleaseObject(false);
			Assert.Contains("\nRsUIWindowCraftingDetail:", m_Host.Do("show"));
			RsUIMode.WindowCraftingMake.SetCraftingMakeWindow(new CDCraftingDetailSlot(craft), RsUIMode.WindowCraftingDetail.CurrentCraftingObject);
			m_Host.Do("show");
			return m_Host.Do("click RsUIWindowCraftingMake OnButton_MakeItem");
		}

		[Fact]
		public void CraftItem_SpendsMaterialsAndGold_AndGivesTheProduct()
		{
			Cheat("item.1001,1002.2,1");
			Cheat("gold.100");
			long gold = My.Profile.Gold;
			int material = My.Inventory.GetItemCount(1001), other = My.Inventory.GetItemCount(1002), product = My.Inventory.GetItemCount(1101);
			DBC_CraftingData craft = DBC_CraftingData.GetData(1);

			Assert.Contains("\nRsUIWindowCraftingResult:", Craft(craft));

			Assert.Equal(product + 1, My.Inventory.GetItemCount(1101));
			Assert.Equal(material - 2, My.Inventory.GetItemCount(1001));
			Assert.Equal(gold - craft.CraftPriceValue, My.Profile.Gold);
			Assert.Equal(product + 1, Server().Inventory.GetItemCount(1101, Server()));
			Assert.Equal(other - 1, Server().Inventory.GetItemCount(1002, Server()));
		}

		// the upgradeable furniture of the new user's field (item group 2: 2111 to 2114)
		static CDFieldObject Upgradeable() { return My.Home.CurrentField.GetFieldObjectsByItemGroupId(2)[0]; }

		// its upgrade balloon is tapped: the character goes there and the upgrade window opens
		string StartUpgrade(CDFieldObject obj)
		{
			RsUIPanelFieldBalloon.Get.OnClick_DefaultBalloonIcon(Ref_BalloonIconType.UPGRADEREADY, obj.FieldObject_ClientKey);
			m_Host.Do("show");
			return m_Host.Do("click RsUIWindowItemUpgrade OnButton_Start_Upgrade");
		}

		[Fact]
		public void UpgradeFieldObject_Start_PaysTheNextGradesPrice_AndPutsTheObjectInProgress()
		{
			Cheat("item.1001.1");
			Cheat("gold.200");
			CDFieldObject obj = Upgradeable();
			DBC_ItemData next = DBC_ItemData.GetData(RsNetGameData.Get.GetNextGradeItemID(2, obj.ItemData.Grade + 1));
			long gold = My.Profile.Gold;
			int material = My.Inventory.GetItemCount(1001);

			StartUpgrade(obj);

			Assert.Contains(obj.UpgradeState, new[] { eFieldObjectState.UpgradeProgress, eFieldObjectState.UpgradeFinish });
			Assert.Equal(gold - next.BuyPriceValue, My.Profile.Gold);
			Assert.Equal(material - 1, My.Inventory.GetItemCount(1001));
			Assert.Equal(eFieldObjectState.UpgradeProgress, Server().Home.GetFieldObjectByUniqueKey(obj.FieldObject_UniqueKey).FieldObjectState & eFieldObjectState.UpgradeProgress);
		}

		CDFieldObject InProgress()
		{
			CDFieldObject obj = Upgradeable();
			if ((obj.UpgradeState & (eFieldObjectState.UpgradeProgress | eFieldObjectState.UpgradeFinish)) == 0)
			{
				Cheat("item.1001.1");
				Cheat("gold.200");
				StartUpgrade(obj);
			}
			return obj;
		}

		[Fact]
		public void UpgradeFieldObject_Complete_ReplacesTheObjectWithTheNextGrade()
		{
			CDFieldObject obj = InProgress();
			int nextId = RsNetGameData.Get.GetNextGradeItemID(2, obj.ItemData.Grade + 1);
			Assert.True(GameHost.PumpUntil(() => obj.UpgradeState == eFieldObjectState.UpgradeFinish));

			// the finish balloon is tapped
			RsUIPanelFieldBalloon.Get.OnClick_DefaultBalloonIcon(Ref_BalloonIconType.UPGRADEFINISH, obj.FieldObject_ClientKey);
			string screen = m_Host.Do("show");

			Assert.Contains("\nRsUIWindowItemUpgradeResult:", screen);
			Assert.Equal(nextId, Upgradeable().Item_ID);
			Assert.NotNull(Furniture(Upgradeable()));
			Assert.Null(Server().Home.GetFieldObjectByUniqueKey(obj.FieldObject_UniqueKey));
			Assert.Single(Server().Home.FieldDic[1].FieldObjectDic.Values, o => o.Item_ID == nextId);
		}

		[Fact]
		public void UpgradeFieldObject_FinishedAtOnce_PaysThePassPrice()
		{
			CDFieldObject obj = InProgress();
			DBC_ItemData next = DBC_ItemData.GetData(RsNetGameData.Get.GetNextGradeItemID(2, obj.ItemData.Grade + 1));
			Cheat("cash_f." + next.PassPriceValue);
			int cash = My.Profile.Cash_Free;

			// the progress balloon's pay-to-finish, confirmed (RsUIUpgradeProgressFieldBalloon.OnClick)
			RsUIMode.WindowItemUpgradeResult.Request_ItemUpgradeResult(Furniture(obj), Ref_CraftType.WOODENCRAFTING, true);
			Assert.Contains("\nRsUIWindowItemUpgradeResult:", m_Host.Do("show"));

			Assert.Equal(next.ItemId, Upgradeable().Item_ID);
			Assert.Equal(cash - next.PassPriceValue, My.Profile.Cash_Free);
			Assert.Equal(cash - next.PassPriceValue, Server().Profile.Cash_Free);
		}

		// its inventory slot is clicked (RsUILayoutInventorySlot.DrawItemClick): the item's info window
		static void ShowInfo(int itemId) { RsUIMode.WindowItemInfo.ShowItemInfo(My.Inventory.GetStackItem(itemId)); }

		[Fact]
		public void SellItem_FromTheInventory_RemovesTheChosenCountAndPaysItsSellPrice()
		{
			Cheat("item.1001.2");
			int count = My.Inventory.GetItemCount(1001);
			long gold = My.Profile.Gold;

			ShowInfo(1001);
			Assert.Contains("\nRsUIWindowPopupItemSell:", m_Host.Do("click RsUIWindowItemInfo OnButton_ItemSell"));
			m_Host.Do("click RsUIWindowPopupItemSell OnButton_AddCountValue");
			Assert.DoesNotContain("\nRsUIWindowPopupItemSell:", m_Host.Do("click RsUIWindowPopupItemSell OnButton_ItemSell"));

			Assert.Equal(count - 2, My.Inventory.GetItemCount(1001));
			Assert.Equal(gold + 2 * DBC_ItemData.GetData(1001).SellPriceValue, My.Profile.Gold);
			Assert.Equal(count - 2, Server().Inventory.GetItemCount(1001, Server()));
			Assert.Equal(My.Profile.Gold, Server().Profile.Gold);
		}

		[Fact]
		public void UseItem_AfterConfirming_ConsumesOne()
		{
			Cheat("item.4101.2");
			int count = My.Inventory.GetItemCount(4101);

			ShowInfo(4101);
			Assert.Contains("\nRsUIMessageBox:", m_Host.Do("click RsUIWindowItemInfo OnButton_ItemUse"));
			m_Host.Do("click RsUIMessageBox OnButtonOk");

			Assert.Equal(count - 1, My.Inventory.GetItemCount(4101));
			Assert.Equal(count - 1, Server().Inventory.GetItemCount(4101, Server()));
		}

		[Fact]
		public void DyeItem_ColoursTheChosenClothWithOneOfTheDyesColours_AndUsesTheDye()
		{
			Cheat("item.4001.1");
			int dyes = My.Inventory.GetItemCount(4001);
			CDInventoryUniqItem cloth = My.Inventory.GetUniqItemByItemID(3101)[0];

			// the dye's Use opens the dye window; the cloth's inventory slot is clicked there
			ShowInfo(4001);
			Assert.Contains("\nRsUIWindowDyeMain:", m_Host.Do("click RsUIWindowItemInfo OnButton_ItemUse"));
			RsUIMode.WindowDyeMain.SelectItem(cloth);
			Assert.Contains("\nRsUIWindowDyeReady:", m_Host.Do("click RsUIWindowDyeMain OnClickDye"));
			Assert.Contains("\nRsUIWindowDyeResult:", m_Host.Do("click RsUIWindowDyeReady OnClickDye"));

			int color = My.Inventory.GetUniqItemByUniqueKey(cloth.Item_UniqueKey).SkinColorIdA;
			Assert.Contains(color, DBC_ItemData.GetData(4001).DyeColorIdListArray);
			Assert.Equal(color, Server().Inventory.FindUniqItem(cloth.Item_UniqueKey).SkinColorIdA);
			Assert.Equal(dyes - 1, My.Inventory.GetItemCount(4001));
			Assert.Equal(dyes - 1, Server().Inventory.GetItemCount(4001, Server()));
		}

		static long Money(Ref_PriceType type) { return type == Ref_PriceType.GOLD ? My.Profile.Gold : My.Profile.Cash_Free; }

		// the extension popup's button, confirming a cash price
		void Extend(DBC_InventoryExpandData inventory, DBC_DressroomExpandData dressRoom)
		{
			m_Host.Do("click RsUIWindowPopupExtend OnButton_Extend");
			if ((inventory != null ? inventory.BuyPriceType : dressRoom.BuyPriceType) == Ref_PriceType.CASH)
				m_Host.Do("click RsUIMessageBox OnButtonOk");
		}

		[Fact]
		public void ExtendInventory_PaysTheNextStep_AndRaisesTheSlotCount()
		{
			Cheat("gold.1000");
			Cheat("cash_f.20");
			int id = My.Inventory.InventorySlotExpandID;
			DBC_InventoryExpandData next = DBC_InventoryExpandData.GetData(id + 1);
			long money = Money(next.BuyPriceType);

			// the menu's inventory button, then the inventory's extend button
			RsUIMode.Begin(eRsUIMode.Inventory);
			m_Host.Do("show");
			Assert.Contains("\nRsUIWindowPopupExtend:", m_Host.Do("click RsUIWindowInventory OnButton_ShowExtendWindow"));
			Extend(next, null);

			Assert.Equal(id + 1, My.Inventory.InventorySlotExpandID);
			Assert.Equal(next.MaxCnt, My.Inventory.InventorySlotCount);
			Assert.Equal(money - next.BuyPriceValue, Money(next.BuyPriceType));
			Assert.Equal(id + 1, Server().Inventory.InventorySlotExpandID);
		}

		[Fact]
		public void ExtendDressRoom_PaysTheNextStep_AndRaisesTheDressRoomSlots()
		{
			Cheat("cash_f.20");
			int id = My.Inventory.DressRoomExpandDataID;
			DBC_DressroomExpandData next = DBC_DressroomExpandData.GetData(id + 1);
			long money = Money(next.BuyPriceType);

			RsUIMode.Begin(eRsUIMode.Room_Dress);
			m_Host.Do("show");
			Assert.Contains("\nRsUIWindowPopupExtend:", m_Host.Do("click RsUIWindowDressRoom OnClickDressRoomSlotExtend"));
			Extend(null, next);

			Assert.Equal(id + 1, My.Inventory.DressRoomExpandDataID);
			Assert.Equal(money - next.BuyPriceValue, Money(next.BuyPriceType));
			Assert.Equal(id + 1, Server().Inventory.DressRoomExpandDataID);
			Assert.Equal(next.MaxCnt, Server().Inventory.DressRoomSlotCount);
		}

		// the dress room's close button, saving the changes
		void SaveDressRoom()
		{
			Assert.Contains("\nRsUIMessageBox:", m_Host.Do("click RsUIWindowDressRoom OnClickClose"));
			m_Host.Do("click RsUIMessageBox OnButtonOk");
		}

		[Fact]
		public void DressRoom_TakingOffAndPuttingOnClothes_IsSavedOnTheCharacter()
		{
			CDInventoryUniqItem cloth = My.Inventory.GetUniqItemByItemID(3101)[0];
			RsUIMode.Begin(eRsUIMode.Room_Dress);
			m_Host.Do("show");
			if (!My.Char.IsEquipItem(cloth))
			{
				RsUIMode.WindowDressRoom.OnItemSlotClick(cloth);
				SaveDressRoom();
				RsUIMode.Begin(eRsUIMode.Room_Dress);
				m_Host.Do("show");
			}
			Assert.True(My.Char.IsEquipItem(cloth));

			// the worn cloth is dragged off its equip slot, and the dress room is closed with saving
			Assert.True(RsUIMode.WindowDressRoom.EquipItemClear(cloth));
			SaveDressRoom();
			Assert.False(My.Char.IsEquipItem(cloth));
			Assert.DoesNotContain(Server().Char.EquipItemDic.Values, e => e.Item_UniqueKey == cloth.Item_UniqueKey);

			// its dress room slot is clicked: it is worn again
			RsUIMode.Begin(eRsUIMode.Room_Dress);
			m_Host.Do("show");
			RsUIMode.WindowDressRoom.OnItemSlotClick(cloth);
			SaveDressRoom();
			Assert.True(My.Char.IsEquipItem(cloth));
			Assert.Contains(Server().Char.EquipItemDic.Values, e => e.Item_UniqueKey == cloth.Item_UniqueKey);
		}

		[Fact]
		public void ChangeBodyColour_PaysTheChangePrice_AndSetsThePartOnTheCharacter()
		{
			Cheat("cash_f.20");
			int part = My.Char.BodyColorDataID == 10042 ? 10041 : 10042;
			DBC_CharChangeData price = DBC_CharChangeData.GetData(1);
			long money = Money(price.BuyPriceType);

			// the dress room's character tab, a body colour slot, then Apply and the price's confirmation
			RsUIMode.Begin(eRsUIMode.Room_Dress);
			m_Host.Do("show");
			m_Host.Do("click RsUIWindowDressRoom OnClickSceneCharacter");
			RsUIMode.WindowDressRoom.SelectPartItem(DBC_CharPartData.GetData(part));
			RsUIMode.WindowDressRoom.OnCharPreviewItemEquip();
			Assert.Contains("\nRsUIMessageBox:", m_Host.Do("show"));
			m_Host.Do("click RsUIMessageBox OnButtonOk");

			Assert.Equal(part, My.Char.BodyColorDataID);
			Assert.Equal(money - price.BuyPriceValue, Money(price.BuyPriceType));
			Assert.Equal(part, Server().Char.BodyColorDataID);
			Assert.Equal(My.Profile.Cash_Free, Server().Profile.Cash_Free);
		}

		[Fact]
		public void PaidItemJobs_WithoutEnoughMoney_AreRefusedBeforeAnythingIsSent()
		{
			Cheat("item.1001,1002.5,5");
			Cheat("gold." + (-My.Profile.Gold));
			Cheat("cash_f." + (-My.Profile.Cash_Free));
			int product = My.Inventory.GetItemCount(1101), materials = Server().Inventory.GetItemCount(1001, Server());

			Assert.Contains("\nRsUIMessageBox:", Craft(DBC_CraftingData.GetData(1)));
			Assert.Equal(product, My.Inventory.GetItemCount(1101));
			RsUIMode.Begin(eRsUIMode.Room);
			m_Host.Do("click RsUIMessageBox OnButtonOk");

			int id = My.Inventory.InventorySlotExpandID;
			RsUIMode.Begin(eRsUIMode.Inventory);
			m_Host.Do("show");
			m_Host.Do("click RsUIWindowInventory OnButton_ShowExtendWindow");
			Assert.Contains("\nRsUIMessageBox:", m_Host.Do("click RsUIWindowPopupExtend OnButton_Extend"));
			m_Host.Do("click RsUIMessageBox OnButtonOk");

			Assert.Equal(id, Server().Inventory.InventorySlotExpandID);
			Assert.Equal(materials, Server().Inventory.GetItemCount(1001, Server()));
			Assert.Equal(0, Server().Profile.Gold);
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
			req.sellStackItems.Add(1001, before.Inventory.GetItemCount(1001, before) + 1);

			Assert.Equal(Ref_CmdResult.DB_ITEM_FIND_FAILED, Send<Res_ItemSell>(req));
			RsDBUser after = Server();
			Assert.NotNull(after.Inventory.FindUniqItem(cloth.Item_UniqueKey));
			Assert.Equal(before.Inventory.GetItemCount(1001, before), after.Inventory.GetItemCount(1001, after));
			Assert.Equal(before.Profile.Gold, after.Profile.Gold);
		}
	}
}
