using System.Linq;
using Xunit;
using ZenteDex.GameContext;
using ZenteDex.Network;

using static ZenteDex.Tests.GameHost;

namespace ZenteDex.Tests
{
	/// <summary>The shops (normal, NPC, sets, cash, edit-mode buying) and the cash promotions, as one signed-up local user.</summary>
	public class ShopJobsTests : IClassFixture<GameHost>
	{
		readonly GameHost host;

		public ShopJobsTests(GameHost host) { this.host = host; }

		static CDUser My { get { return RsGlobalUserMgr.Get.MyData; } }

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

			Assert.Contains("\"NotEnough_Gold\"", Line(screen, "RsUIMessageBox:"));
			host.Do("click RsUIMessageBox m_Type2_Button_Cancel");
			Assert.Equal(10, My.Profile.Gold);
			Assert.Equal(count, My.GetItemCurrentCount(2001));
			Assert.Equal(10, Server().Profile.Gold);
		}

		[Fact]
		public void NpcShop_BuyingWaitsForStock_RefillNowRestocksForCash()
		{
			Back();
			SetGold(1000);
			SetCash(5);
			int count = My.GetItemCurrentCount(1002);

			// the merchant on the field opens its shop: goods 11, 5 x item 1002 for 100 gold, then sold out for a while
			Assert.Contains("\"x 5\"", Line(host.Do("touch Item_2501"), "RsUILayoutShopNpcSlot#1:"));
			// the merchant's goods are renewed daily at the reset hour: once the first opening has built the list, the
			// renewal is put a day off in the local server's store
			EditServer(host.UserID, user => user.ShopNpc.UpdateTime = RsTimeSystem.UtcNow.AddDays(1));
			host.Do("click RsUIWindowShopNpc RsUILayoutShopNpcSlot#1");
			Assert.Contains("Shop_Buy_Inven_Success", host.Do("click RsUIWindowItemInfo Buy"));
			Assert.Contains("Time_Minute", Line(host.Do("click RsUIMessageBox m_Type1_Button_Ok"), "RsUILayoutShopNpcSlot#1:"));
			Assert.Equal(eShopNpcItemState.WaitStock, Server().ShopNpc.GetShopNpcGoodsList().Values.Single(g => g.ShopGoodsID == 11).ShopNpcItemState);

			// the waiting slot offers to refill now for 1 cash; refilled, it opens the item window again
			Assert.Contains("Cash_Pay_Ask", host.Do("click RsUIWindowShopNpc RsUILayoutShopNpcSlot#1"));
			host.Do("click RsUIMessageBox m_Type2_Button_Ok");
			Assert.Contains("RsUIWindowItemInfo:", host.Do("click RsUIWindowShopNpc RsUILayoutShopNpcSlot#1"));

			Assert.Contains("\"900\" \"4\"", Line(host.Do("click RsUIWindowShopNpc Close"), "RsUIWindowRoomTop:"));
			RsDBUser server = Server();
			Assert.Equal(900, server.Profile.Gold);
			Assert.Equal(4, server.Profile.Cash_Free);
			Assert.Equal(count + 5, server.GetItemCurrentCount(1002));
			Assert.Equal(eShopNpcItemState.AvailablePurchase, server.ShopNpc.GetShopNpcGoodsList().Values.Single(g => g.ShopGoodsID == 11).ShopNpcItemState);
		}

		// the shop's set tab lists set 1 (150 gold: 1 x item 2201, 5 x item 1002); its slot opens the set's window
		string OpenTheSet()
		{
			host.Do("click RsUIWindowMainMenu Shop");
			Assert.Contains("\"Set 1\" \"150\"", Line(host.Do("click RsUIWindowShop TabSet"), "RsUILayoutShopSetMainSlot#1:"));
			return host.Do("click RsUIWindowShop RsUILayoutShopSetMainSlot#1");
		}

		[Fact]
		public void SetShop_BuyingASetGivesAllItsItems()
		{
			Back();
			SetGold(1000);
			int floors = My.GetItemCurrentCount(2201), seeds = My.GetItemCurrentCount(1002);
			string screen = OpenTheSet();
			Assert.Contains("\"Item 2201\"", Line(screen, "RsUILayoutShopSetBuySlot#1:"));
			Assert.Contains("\"Item 1002\"", Line(screen, "RsUILayoutShopSetBuySlot#2:"));

			// buy, then confirm the price
			host.Do("click RsUIWindowShopSetBuyInfo Buy");
			Assert.Contains("Shop_Buy_Inven_Success", host.Do("click RsUIMessageBox m_Type2_Button_Ok"));
			host.Do("click RsUIMessageBox m_Type1_Button_Ok");

			host.Do("click RsUIWindowShopSetBuyInfo Close");
			Assert.Contains("\"850\"", Line(host.Do("click RsUIWindowShop Close"), "RsUIWindowRoomTop:"));
			RsDBUser server = Server();
			Assert.Equal(850, server.Profile.Gold);
			Assert.Equal(floors + 1, server.GetItemCurrentCount(2201));
			Assert.Equal(seeds + 5, server.GetItemCurrentCount(1002));
		}

		[Fact]
		public void SetShop_NotEnoughGold_TheSetWindowRefuses()
		{
			Back();
			SetGold(100);
			int floors = My.GetItemCurrentCount(2201);
			OpenTheSet();

			Assert.Contains("\"NotEnough_Gold\"", Line(host.Do("click RsUIWindowShopSetBuyInfo Buy"), "RsUIMessageBox:"));

			host.Do("click RsUIMessageBox m_Type2_Button_Cancel");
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
			OpenTheSet();

			// the second item slot's own buy button (5 x item 1002 at 20 gold), then confirm the price
			Assert.Contains("Cash_Pay_Ask", host.Do("click RsUIWindowShopSetBuyInfo RsUIButton#2"));
			Assert.Contains("Shop_Buy_Inven_Success", host.Do("click RsUIMessageBox m_Type2_Button_Ok"));
			host.Do("click RsUIMessageBox m_Type1_Button_Ok");

			host.Do("click RsUIWindowShopSetBuyInfo Close");
			Assert.Contains("\"900\"", Line(host.Do("click RsUIWindowShop Close"), "RsUIWindowRoomTop:"));
			Assert.Equal(900, Server().Profile.Gold);
			Assert.Equal(seeds + 5, Server().GetItemCurrentCount(1002));
		}

		[Fact]
		public void PriceAsked_Cancelled_TheTopStillShowsTheStoresGold()
		{
			Back();
			SetGold(1000);

			// a set's item: its price asked, cancelled
			OpenTheSet();
			Assert.Contains("Cash_Pay_Ask", host.Do("click RsUIWindowShopSetBuyInfo RsUIButton#2"));
			host.Do("click RsUIMessageBox m_Type2_Button_Cancel");
			host.Do("click RsUIWindowShopSetBuyInfo Close");
			host.Do("click RsUIWindowShop Close");

			// goods bought in the edit mode (item 2301, 40 gold): the placement circle, cancelled
			Assert.Contains("\"Item 2301\"", Line(host.Do("click RsUIWindowMainMenu Shop"), "RsUILayoutShopSlot#2:"));
			host.Do("click RsUIWindowShop RsUILayoutShopSlot#2");
			host.Do("click RsUIWindowShopEditCircle CancelButton");

			Assert.Contains("\"1000\"", Line(host.Do("click RsUIWindowShop Close"), "RsUIWindowRoomTop:"));
			Assert.Equal(1000, Server().Profile.Gold);
		}

		[Fact]
		public void CashShop_BillingAnswersUnpaid_NothingIsGranted()
		{
			Back();
			SetCash(20);

			// the top's cash button opens the cash shop; its goods (item 5001, 10 cash) are paid in real money
			Assert.Contains("\"Item 5001\"", Line(host.Do("click RsUIWindowRoomTop CashPlus"), "RsUILayoutShopCashSlot#1:"));
			Assert.Contains("\"CBT_Notice\"", Line(host.Do("click RsUIWindowShopCash RsUILayoutShopCashSlot#1"), "RsUIMessageBox:"));

			host.Do("click RsUIMessageBox m_Type2_Button_Ok");
			Assert.Contains("\"20\"", Line(host.Do("click RsUIWindowShopCash Close"), "RsUIWindowRoomTop:"));
			RsDBUser server = Server();
			Assert.Equal(20, server.Profile.Cash_Free);
			Assert.Equal(0, server.Profile.Cash_Pay);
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
			host.Do("click RsUIWindowLevelUpResult Close");
			Assert.Contains(2, Server().CashPromotion.DoneList);
		}
	}
}
