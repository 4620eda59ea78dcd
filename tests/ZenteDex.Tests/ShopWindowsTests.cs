using System.Linq;
using Xunit;
using ZenteDex.GameContext;
using ZenteDex.Network;

using static ZenteDex.Tests.GameHost;

namespace ZenteDex.Tests
{
	/// <summary>What the shop, market and request windows show and the controls they hold, as one signed-up local user.</summary>
	public class ShopWindowsTests : IClassFixture<GameHost>
	{
		readonly GameHost host;

		public ShopWindowsTests(GameHost host) { this.host = host; }

		// the room again; the request board's daily renewal put a day off in the local server's store, so it keeps its requests
		void Back()
		{
			EditServer(host.UserID, user => user.Request.UpdateTime = RsTimeSystem.UtcNow.AddDays(1));
			GameHost.Back();
		}

		[Fact]
		public void ShopTabs_EachListsOnlyItsGoods_ATabWithGoodsNotSeenShowsItsNewTag_OpeningTheTabClearsIt()
		{
			Back();

			// the shop opens at the tree tab (Item 2001, Item 2301); the crafting tab's goods are not seen yet
			string screen = host.Do("click RsUIWindowMainMenu Shop");
			Assert.Equal("TabTree: (on)", Line(screen, "TabTree:"));
			Assert.Equal("TabCraft: (off) \"New\"", Line(screen, "TabCraft:"));
			Assert.Contains("\"Item 2301\"", Line(screen, "RsUILayoutShopSlot#2:"));
			Assert.Equal("", Line(screen, "RsUILayoutShopSlot#3:"));

			// the crafting tab lists its own goods from the first slot, and its slot opens its goods
			screen = host.Do("click RsUIWindowShop TabCraft");
			Assert.Equal("TabCraft: (on)", Line(screen, "TabCraft:"));
			Assert.Contains("\"Item 2101\"", Line(screen, "RsUILayoutShopSlot#1:"));
			Assert.DoesNotContain("\"Item 2301\"", screen);
			Assert.False(RsGlobalLocalDBMgr.Get.ShopTagCheck.IsNewTagByTab((int)ZenteDex.GameData.Type_ShopTapType.CRAFT));
			Assert.StartsWith("RsUIWindowItemInfo: \"Item 2201\"", Line(host.Do("click RsUIWindowShop RsUILayoutShopSlot#3"), "RsUIWindowItemInfo:"));
			host.Do("click RsUIWindowItemInfo Close");

			// the set tab lists only the sets
			screen = host.Do("click RsUIWindowShop TabSet");
			Assert.DoesNotContain("RsUILayoutShopSlot#", screen);
			Assert.Contains("\"Set 1\"", Line(screen, "RsUILayoutShopSetMainSlot#1:"));
		}

		[Fact]
		public void Shops_TheNpcShopShowsItsMerchant_TheSetsWindowItsSet()
		{
			Back();
			Assert.Contains("\"Npc 1\" \"Npc 1 shop\"", Line(host.Do("touch Item_2501"), "RsUIWindowShopNpc:"));

			Back();
			host.Do("click RsUIWindowMainMenu Shop");
			host.Do("click RsUIWindowShop TabSet");
			Assert.Contains("\"Set 1\"", Line(host.Do("click RsUIWindowShop RsUILayoutShopSetMainSlot#1"), "RsUIWindowShopSetBuyInfo:"));
		}

		[Fact]
		public void CashShop_ItsTabsSwitchTheList()
		{
			Back();

			// the room top's gold button opens the gold tab (no gold goods are shipped), the cash tab lists the cash goods
			Assert.DoesNotContain("RsUILayoutShopCashSlot#1:", host.Do("click RsUIWindowRoomTop GoldPlus"));
			Assert.Contains("\"Item 5001\"", Line(host.Do("click RsUIWindowShopCash TabCash"), "RsUILayoutShopCashSlot#1:"));
		}

		[Fact]
		public void Requests_AnNpcRequestShowsItsRewards_AnOwnRequestOnlyItsOwn()
		{
			Back();

			// request 1 (Npc 2): 10 exp and 50 gold
			string board = host.Do("touch Item_2503");
			string slot = board.Split('\n').Select(l => l.Trim()).First(l => l.StartsWith("RsUILayoutRequestNpcSlot#") && l.Contains("\"50\""));
			string screen = host.Do("click RsUIWindowRequest " + slot.Substring(0, slot.IndexOf(':')));
			Assert.Contains("\"Npc 2\" \"Request 1\" \"10\" \"50\"", Line(screen, "RsUIWindowRequestInfo:"));
			host.Do("click RsUIWindowRequestInfo Close");

			// an own request for item 1002 (the place tab lists the place items, the material tab the materials) at the
			// lowest offer: 20 gold
			host.Do("click RsUIWindowRequest RsUILayoutRequestUserSlot#1");
			screen = host.Do("click RsUIWindowRequestSelect TabPlace");
			int places = RsNetGameData.Get.GetRequestSelectItemList()[ZenteDex.GameData.Ref_ItemType.PLACEITEM].Count;
			Assert.Equal(places, screen.Split('\n').Count(l => l.Trim().StartsWith("RsUILayoutRequestSelectItemSlot#")));
			host.Do("click RsUIWindowRequestSelect TabMaterial");
			host.Do("click RsUIWindowRequestSelect RsUILayoutRequestSelectItemSlot#2");
			host.Do("click RsUIWindowRequestReady Signup");
			host.Do("click RsUIMessageBox m_Type2_Button_Ok");
			screen = Line(host.Do("click RsUIWindowRequest RsUILayoutRequestUserSlot#1"), "RsUIWindowRequestInfo:");
			Assert.Contains("\"20\"", screen);
			Assert.DoesNotContain("Npc 2", screen);
			Assert.Equal(20, Server().Request.FindMyRequestItem().RewardValue);
		}

		[Fact]
		public void Market_TheReadyWindowsPriceStepOfTen_SellsTenAboveTheLeast()
		{
			Back();
			Cheat("item.1001.5");

			// one of item 1001: the least price is 6, the step of 10 makes it 16
			host.Do("touch Item_2502");
			host.Do("click RsUIWindowMarket RsUILayoutMarketSlot#1");
			host.Do("click RsUIWindowMarketSelect TabMaterial");
			Assert.Equal("MinusPrice: (disabled)", Line(host.Do("click RsUIWindowMarketSelect RsUILayoutMarketSelectSlot#1"), "MinusPrice:"));
			host.Do("click RsUIWindowMarketReady Unit10");
			Assert.Contains("\"1\" \"16\" \"16\"", Line(host.Do("click RsUIWindowMarketReady AddPrice"), "RsUIWindowMarketReady:"));
			host.Do("click RsUIWindowMarketReady Signup");

			RsDBMarketItem sale = Server().Market.GetMyMarketProducts().Values.Single(m => m.ItemId == 1001);
			Assert.Equal(16, sale.RewardUnitValue);
		}
	}
}
