using System.Collections;
using System.Linq;
using Xunit;
using ZenteDex.GameContext;
using ZenteDex.Network;

using static ZenteDex.Tests.GameHost;

namespace ZenteDex.Tests
{
	/// <summary>The shops (normal, NPC, sets, edit-mode buying) and the cash promotions, as one signed-up local user.</summary>
	public class ShopJobsTests : IClassFixture<GameHost>
	{
		readonly GameHost host;

		public ShopJobsTests(GameHost host) { this.host = host; }

		static CDUser My { get { return RsGlobalUserMgr.Get.MyData; } }

		void SetGold(long gold) { Cheat("gold." + (gold - Server().Profile.Gold)); }

		void SetCash(int cash) { Cheat("cash_f." + (cash - Server().Profile.Cash_Free)); }

		// the room again, no message box left open
		void Back()
		{
			RsUIWindow box;
			while ((box = ZenteDex.Start.Player.FindWindow("RsUIMessageBox")) != null)
				((RsUIMessageBox)box).CloseMsgBox();
			RsUIMode.Init(eRsUIMode.Room);
			RsUIMode.Begin(eRsUIMode.Room);
			host.Player.RunUntilIdle();
		}

		// what a shop slot's click does for goods bought into the inventory
		string BuyThroughItemInfo(Goods_BuyPlaceType place, int shopId)
		{
			ZenteDex.GameData.DBC_ShopGoods goods = ZenteDex.GameData.DBC_ShopGoods.GetData(shopId);
			CDItemInfo.Get.CurrentBuyPlaceType = place;
			RsUIMode.WindowItemInfo.ShowItemInfo(goods.ItemId, eItemState.None, false, false, goods.ItemValue, default(System.DateTime), goods.ShopID);
			return host.Do("click RsUIWindowItemInfo OnButton_ItemBuying");
		}

		// a line of the screen: the window or control it starts with
		static string Line(string screen, string start)
		{
			return screen.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(start)) ?? "";
		}

		[Fact]
		public void NormalShop_BuyToInventory_PaysGoldAndAddsTheItem()
		{
			Back();
			SetGold(1000);
			int count = My.GetItemCurrentCount(2001);
			Assert.Contains("\"1000\"", Line(host.Do("show"), "RsUIWindowRoomTop:"));

			// the menu's shop button, the goods' slot, the item window's buy button, the message's ok
			Assert.Contains("\"Item 2001\"", Line(host.Do("click RsUIWindowMainMenu Shop"), "RsUILayoutShopSlot#1:"));
			host.Do("click RsUIWindowShop RsUILayoutShopSlot#1");
			Assert.Contains("Shop_Buy_Inven_Success", host.Do("click RsUIWindowItemInfo Buy"));
			host.Do("click RsUIMessageBox m_Type1_Button_Ok");

			Assert.Contains("\"950\"", Line(host.Do("click RsUIWindowShop Close"), "RsUIWindowRoomTop:"));
			Assert.Contains(host.Do("click RsUIWindowMainMenu Inventory").Split('\n'), l => l.Contains("RsUILayoutInventorySlot#") && l.Contains("\"Item 2001\""));
			RsDBUser server = Server();
			Assert.Equal(950, server.Profile.Gold);
			Assert.Equal(count + 1, server.GetItemCurrentCount(2001));
		}

		[Fact]
		public void NormalShop_NotEnoughGold_TheWindowRefusesWithoutARequest()
		{
			Back();
			SetGold(10);
			int count = My.GetItemCurrentCount(2001);
			host.Do("click RsUIWindowMainMenu Shop");
			host.Do("click RsUIWindowShop RsUILayoutShopSlot#1");

			string screen = host.Do("click RsUIWindowItemInfo Buy");

			Assert.Contains("RsUIMessageBox:", screen);
			Assert.Equal(10, My.Profile.Gold);
			Assert.Equal(count, My.GetItemCurrentCount(2001));
			Assert.Equal(10, Server().Profile.Gold);
		}

		[Fact]
		public void NpcShop_OpeningLoadsTheGoodsList()
		{
			Back();
			RsUIMode.Begin(eRsUIMode.Shop_NPC);
			Assert.Contains("RsUIWindowShopNpc", host.Do("show"));

			var goods = CDShopNpc.Get.GetShopNpcGoods().Values.Select(g => g.ShopGoodsID).OrderBy(id => id).ToArray();
			Assert.Equal(new[] { 11, 12 }, goods);
			Assert.Equal(goods, Server().ShopNpc.GetShopNpcGoodsList().Values.Select(g => g.ShopGoodsID).OrderBy(id => id).ToArray());
		}

		[Fact]
		public void NpcShop_BuyingAppointedGoods_WaitsForStock_ThenPassingTheStockTimeRefillsIt()
		{
			Back();
			SetGold(1000);
			SetCash(5);
			RsUIMode.Begin(eRsUIMode.Shop_NPC);
			host.Player.RunUntilIdle();
			int count = My.GetItemCurrentCount(1002);

			string screen = BuyThroughItemInfo(Goods_BuyPlaceType.NpcShop_Inven, 11);

			Assert.Contains("Shop_Buy_Inven_Success", screen);
			Assert.Equal(900, My.Profile.Gold);
			Assert.Equal(count + 5, My.GetItemCurrentCount(1002));
			CDShopNpcItem item = CDShopNpc.Get.GetShopNpcGoods().Values.Single(g => g.ShopGoodsID == 11);
			Assert.Equal(eShopNpcItemState.WaitStock, item.ShopNpcItemState);
			Assert.Equal(eShopNpcItemState.WaitStock, Server().ShopNpc.GetShopNpcGoodsList().Values.Single(g => g.ShopGoodsID == 11).ShopNpcItemState);

			// the slot's "refill now" after the player confirms the price (1 cash)
			Run(RsRequest._ShopNpc_GoodsPassStockTime(11));

			Assert.Equal(eShopNpcItemState.AvailablePurchase, CDShopNpc.Get.GetShopNpcGoods().Values.Single(g => g.ShopGoodsID == 11).ShopNpcItemState);
			Assert.Equal(4, My.Profile.Cash_Free);
			RsDBUser server = Server();
			Assert.Equal(4, server.Profile.Cash_Free);
			Assert.Equal(eShopNpcItemState.AvailablePurchase, server.ShopNpc.GetShopNpcGoodsList().Values.Single(g => g.ShopGoodsID == 11).ShopNpcItemState);

			// goods that are not waiting cannot be passed: refused, nothing charged
			Run(RsRequest._ShopNpc_GoodsPassStockTime(11));
			Assert.Equal(4, Server().Profile.Cash_Free);
			Assert.Equal(4, My.Profile.Cash_Free);
		}

		[Fact]
		public void SetShop_OpeningListsTheSets_AndBuyingASetGivesAllItsItems()
		{
			Back();
			SetGold(1000);
			int floors = My.GetItemCurrentCount(2201), seeds = My.GetItemCurrentCount(1002);
			RsUIMode.Begin(eRsUIMode.Shop_Main);
			host.Player.RunUntilIdle();
			Assert.Equal(1, RsUIMode.WindowShop.GetShopSetInfo().Single().shopSetId);
			Assert.Equal(2, RsUIMode.WindowShop.GetSetGoodsByShopSetId(1).Count);

			// the set slot opens the set's window; buy, then confirm the price
			RsUIMode.WindowShopSetBuyInfo.OpenSetBuyInfo(1);
			host.Do("click RsUIWindowShopSetBuyInfo OnButton_SetItemBuy");
			string screen = host.Do("click RsUIMessageBox OnButtonOk");

			Assert.Contains("Shop_Buy_Inven_Success", screen);
			Assert.Equal(850, My.Profile.Gold);
			Assert.Equal(floors + 1, My.GetItemCurrentCount(2201));
			Assert.Equal(seeds + 5, My.GetItemCurrentCount(1002));
			RsDBUser server = Server();
			Assert.Equal(850, server.Profile.Gold);
			Assert.Equal(seeds + 5, server.GetItemCurrentCount(1002));
		}

		[Fact]
		public void SetShop_NotEnoughGold_IsRefusedByTheServer_AndNoItemIsGiven()
		{
			Back();
			SetGold(100);
			int floors = My.GetItemCurrentCount(2201);

			Run(RsRequest._Set_Item_Buying(1));

			Assert.Equal(100, My.Profile.Gold);
			Assert.Equal(floors, My.GetItemCurrentCount(2201));
			RsDBUser server = Server();
			Assert.Equal(100, server.Profile.Gold);
			Assert.Equal(floors, server.GetItemCurrentCount(2201));
		}

		[Fact]
		public void SetShop_BuyingOneItemOfASet_PaysTheItemPriceTimesTheCount()
		{
			Back();
			SetGold(1000);
			int seeds = My.GetItemCurrentCount(1002);

			// the set window's item slot, after the player confirms: no goods id, the set item's id and count
			Run(RsRequest._Item_Buying(Goods_BuyPlaceType.NormalShop_Inven, 0, 1002, 5));

			Assert.Equal(900, My.Profile.Gold);
			Assert.Equal(seeds + 5, My.GetItemCurrentCount(1002));
			Assert.Equal(900, Server().Profile.Gold);
		}

		[Fact]
		public void ShopEdit_BuyingInPlace_PaysAndPutsTheObjectOnTheField()
		{
			Back();
			SetGold(100);
			CDField field = My.Home.CurrentField;
			int before = field.FieldObjectDic.Values.Count(o => o.Item_ID == 2101);
			RsUIMode.Begin(eRsUIMode.Shop_Main);

			// the placement circle's purchase: goods 4 (item 2101, 100 gold) at the tile it was dragged to
			Run(RsRequest._Item_Buying_Edit(Goods_BuyPlaceType.NormalShop_Edit, 4, 2101, 0, 3, 4, false));

			Assert.Equal(0, My.Profile.Gold);
			Assert.Single(field.FieldObjectDic.Values, o => o.Item_ID == 2101 && o.baseTileCoord_X == 3 && o.baseTileCoord_Y == 4);
			Assert.Equal(before + 1, field.FieldObjectDic.Values.Count(o => o.Item_ID == 2101));
			RsDBUser server = Server();
			Assert.Equal(0, server.Profile.Gold);
			RsDBField dbField;
			Assert.True(server.Home.GetFieldByFieldID(field.Field_ID, out dbField));
			Assert.Single(dbField.FieldObjectDic.Values, o => o.Item_ID == 2101 && o.baseTileCoord_X == 3 && o.baseTileCoord_Y == 4);
		}

		[Fact]
		public void CashPromotion_LoginStartsTheFirstBuyOffer_LevelUpShowsItsOfferOnce()
		{
			Back();
			// the login (the fixture's sign-up) ran the login promotion task
			Assert.True(RsCashPromotionMgr.Get.hasFirstBuyPromotion);
			Assert.True(Server().CashPromotion.LoginPromotionStarted);

			// reaching level 10 shows the level-up window; closing it asks for the level-up offers
			Cheat("uexp.5000");
			host.Do("click RsUIWindowLevelUpResult OnButton_CloseLevelUpResultWindow");
			Assert.Contains(2, Server().CashPromotion.DoneList);
		}
	}
}
