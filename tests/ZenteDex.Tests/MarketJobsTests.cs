using System.Linq;
using Xunit;
using ZenteDex.GameContext;
using ZenteDex.Network;

using static ZenteDex.Tests.GameHost;

namespace ZenteDex.Tests
{
	/// <summary>The player market and the requests (NPC and player orders), as one signed-up local user; trades with a second one.</summary>
	public class MarketJobsTests : IClassFixture<GameHost>
	{
		readonly GameHost host;

		public MarketJobsTests(GameHost host) { this.host = host; }

		static CDUser My { get { return RsGlobalUserMgr.Get.MyData; } }

		// the room again, no message box left open; logged in as the fixture's user, whose request board is renewed daily (at
		// the reset hour, on its next read): the renewal is put a day off in the local server's store (read without that
		// check), so the board stays as the tests leave it, whenever they run
		void Back()
		{
			EditServer(host.UserID, user => user.Request.UpdateTime = RsTimeSystem.UtcNow.AddDays(1));
			if (RsNetwork.Get.UserID != host.UserID)
				LoginAs(host.UserID);
			GameHost.Back();
		}

		// an existing local user logs in again (straight into the room)
		void LoginAs(string userId)
		{
			GameHost.ToLoginWindow();
			host.Do("type RsUIWindowLoginMain InputName " + userId);
			host.Do("click RsUIWindowLoginMain OnButton_LoginToLocal");
			Assert.Equal(eRsGameStatus.Playing, GameHost.Status);
		}

		// the last slot of that type whose labels hold the text ("RsUILayoutMarketSlot#3")
		static string Slot(string screen, string type, string text)
		{
			string line = screen.Split('\n').Select(l => l.Trim()).LastOrDefault(l => l.StartsWith(type + "#") && l.Contains(text));
			Assert.True(line != null, type + " with " + text + " not in:\n" + screen);
			return line.Substring(0, line.IndexOf(':'));
		}

		// the market stall on the field; the first (empty) sale slot, the material tab, the first material (item 1001), one more
		// than the least, at the lowest price (6 gold each: 12)
		string SellTwoOfItem1001()
		{
			host.Do("touch Item_2502");
			host.Do("click RsUIWindowMarket RsUILayoutMarketSlot#1");
			host.Do("click RsUIWindowMarketSelect TabMaterial");
			Assert.Contains("\"Item 1001\"", Line(host.Do("click RsUIWindowMarketSelect RsUILayoutMarketSelectSlot#1"), "m_BaseItemInfo:"));
			Assert.Contains("\"2\" \"6\" \"12\"", Line(host.Do("click RsUIWindowMarketReady AddCount"), "RsUIWindowMarketReady:"));
			return host.Do("click RsUIWindowMarketReady Signup");
		}

		// a second local user who puts 2 x item 1001 on sale (12 gold); then the fixture's user again, with 1000 gold
		GameHost SellerOfTwoItem1001()
		{
			GameHost seller = new GameHost();
			Cheat("item.1001.5");
			SellTwoOfItem1001();
			Back();
			SetGold(1000);
			return seller;
		}

		[Fact]
		public void Market_OpeningShowsMySaleSlots_TheBuyTabShowsTheSearchInstead()
		{
			Back();

			string screen = host.Do("touch Item_2502");

			RsDBUser server = Server();
			int slots = ZenteDex.GameData.DBC_MarketExpandData.GetData(server.Market.MarketExpandId).MaxCnt;
			int add = ZenteDex.GameData.DBC_MarketExpandData.GetData(server.Market.MarketExpandId + 1) != null ? 1 : 0;
			Assert.Equal(slots + add, screen.Split('\n').Count(l => l.Trim().StartsWith("RsUILayoutMarketSlot#")));
			Assert.Equal(server.Market.MarketExpandId, CDMarket.Get.CurrentMarketExpandId);
			Assert.DoesNotContain("m_SearchInput:", screen);

			// each tab shows its own part only
			screen = host.Do("click RsUIWindowMarket TabPurchase");
			Assert.Contains("m_SearchInput:", screen);
			Assert.DoesNotContain("RsUILayoutMarketSlot#", screen);
			screen = host.Do("click RsUIWindowMarket TabSell");
			Assert.Equal(slots + add, screen.Split('\n').Count(l => l.Trim().StartsWith("RsUILayoutMarketSlot#")));
			Assert.DoesNotContain("m_SearchInput:", screen);
		}

		[Fact]
		public void Market_AnItemsInfoOpensTheBuyTabSearchingTheItem()
		{
			Back();
			host.Do("touch Item_2502");	// the market is left on its sale tab
			host.Do("click RsUIWindowMarket Close");

			// item 1001's info: the first recipe's first material at the crafting table
			host.Do("touch Item_2101");
			host.Do("click RsUIWindowCraftingDetail RsUILayoutCraftingDetailSlot#1");
			host.Do("click RsUIWindowCraftingMake Material1");
			string screen = host.Do("click RsUIWindowItemInfo GetItemMarket");

			Assert.Contains("\"Item 1001\"", Line(screen, "m_SearchInput:"));
			Assert.Contains("\"Item 1001\"", Line(screen, "RsUILayoutMarketProductSlot#1:"));
			Assert.DoesNotContain("RsUILayoutMarketSlot#", screen);
		}

		[Fact]
		public void Market_SellingTakesTheItems_CancellingReturnsThemForAFee()
		{
			Back();
			Cheat("item.1001.5");
			SetGold(1000);
			int count = My.GetItemCurrentCount(1001);

			string sale = Slot(SellTwoOfItem1001(), "RsUILayoutMarketSlot", "\"x2\"");

			RsDBMarketItem item = Server().Market.GetMyMarketProducts().Values.Single(m => m.ItemId == 1001);
			Assert.Equal(2, item.ItemCount);
			Assert.Equal(count - 2, Server().GetItemCurrentCount(1001));

			// the sale's slot opens its detail window; cancelling costs a part of the price
			Assert.Contains("\"12\"", Line(host.Do("click RsUIWindowMarket " + sale), "RsUIWindowMarketProductDetail:"));
			host.Do("click RsUIWindowMarketProductDetail CancelSale");

			long fee = (long)System.Math.Round(item.RewardAllValue * RsServerConstants.Get.MARKET_CANCEL_RATE);
			Assert.Contains("\"" + (1000 - fee) + "\"", Line(host.Do("click RsUIWindowMarket Close"), "RsUIWindowRoomTop:"));
			RsDBUser server = Server();
			Assert.Empty(server.Market.GetMyMarketProducts());
			Assert.Equal(count, server.GetItemCurrentCount(1001));
			Assert.Equal(1000 - fee, server.Profile.Gold);
		}

		[Fact]
		public void Market_CancelWithoutGoldForTheFee_IsRefused()
		{
			Back();
			Cheat("item.1001.5");
			string sale = Slot(SellTwoOfItem1001(), "RsUILayoutMarketSlot", "\"x2\"");
			long key = Server().Market.GetMyMarketProducts().Keys.Single();
			SetGold(0);

			host.Do("click RsUIWindowMarket " + sale);
			Assert.Contains("\"NotEnough_Gold\"", Line(host.Do("click RsUIWindowMarketProductDetail CancelSale"), "RsUIMessageBox:"));

			host.Do("click RsUIMessageBox m_Type2_Button_Cancel");
			Assert.NotNull(Server().Market.FindMarketItem(key));
			// with gold the cancel goes through
			SetGold(1000);
			host.Do("click RsUIWindowMarketProductDetail CancelSale");
			Assert.Empty(Server().Market.GetMyMarketProducts());
		}

		[Fact]
		public void Market_OpeningASlotPays_TheNextOneWithoutCashIsRefused()
		{
			Back();
			SetGold(300);
			SetCash(0);
			string screen = host.Do("touch Item_2502");
			int slots = screen.Split('\n').Count(l => l.Trim().StartsWith("RsUILayoutMarketSlot#"));

			// the last slot adds one (300 gold), through the extend popup
			host.Do("click RsUIWindowMarket " + Slot(screen, "RsUILayoutMarketSlot", "\"300\""));
			screen = host.Do("click RsUIWindowPopupExtend Extend");

			Assert.Equal(slots + 1, screen.Split('\n').Count(l => l.Trim().StartsWith("RsUILayoutMarketSlot#")));
			Assert.Equal(1, Server().Market.MarketExpandId);
			Assert.Equal(0, Server().Profile.Gold);
			// the former add slot is a plain empty one: only the new add slot shows its price
			Assert.DoesNotContain(screen.Split('\n'), l => l.Trim().StartsWith("RsUILayoutMarketSlot#") && l.Contains("\"300\""));

			// the next one costs 10 cash
			host.Do("click RsUIWindowMarket " + Slot(screen, "RsUILayoutMarketSlot", "\"10\""));
			Assert.Contains("\"NotEnough_Cash\"", Line(host.Do("click RsUIWindowPopupExtend Extend"), "RsUIMessageBox:"));
			host.Do("click RsUIMessageBox m_Type2_Button_Cancel");
			Assert.Equal(1, Server().Market.MarketExpandId);
		}

		[Fact]
		public void Market_AnotherPlayerFindsAndBuysTheSale_ThenTheSellerCollectsTheGold()
		{
			GameHost seller = SellerOfTwoItem1001();
			RsDBMarketItem sale = Server(seller.UserID).Market.GetMyMarketProducts().Values.Single();
			int count = My.GetItemCurrentCount(1001);

			// the buy tab: search by name, the item's product slot lists the sellers, the seller's slot the sale
			host.Do("touch Item_2502");
			host.Do("click RsUIWindowMarket TabPurchase");
			host.Do("type RsUIWindowMarket m_SearchInput Item 1001");
			string screen = host.Do("click RsUIWindowMarket Search");
			screen = host.Do("click RsUIWindowMarket " + Slot(screen, "RsUILayoutMarketProductSlot", "\"Item 1001\""));
			host.Do("click RsUIWindowMarketSearch " + Slot(screen, "RsUILayoutMarketSearchSlot", "\"" + seller.NickName + "\""));
			Assert.Contains("\"12\"", Line(host.Do("show"), "RsUIWindowMarketSearchDetail:"));
			Assert.Contains("\"Shop_Buy_Inven_Success\"", Line(host.Do("click RsUIWindowMarketSearchDetail Purchase"), "RsUIMessageBox:"));

			Assert.Equal(count + 2, Server().GetItemCurrentCount(1001));
			Assert.Equal(1000 - 12, Server().Profile.Gold);
			Assert.Equal(eMarketItemState.IsAlreadySell, Server(seller.UserID).Market.FindMarketItem(sale.UniqueKey).MarketItemState);

			// the seller's stall shows the sold slot with the buyer; a click collects the price less the commission
			LoginAs(seller.UserID);
			long gold = Server().Profile.Gold;
			string sold = Slot(host.Do("touch Item_2502"), "RsUILayoutMarketSlot", "\"" + host.NickName + "\"");
			// the collected slot is an empty one again: no buyer, no proceeds
			Assert.DoesNotContain("\"" + host.NickName + "\"", host.Do("click RsUIWindowMarket " + sold));

			long proceeds = 12 - (long)System.Math.Round(12 * RsServerConstants.Get.MARKET_COMMISION_RATE);
			Assert.Contains("\"" + (gold + proceeds) + "\"", Line(host.Do("click RsUIWindowMarket Close"), "RsUIWindowRoomTop:"));
			Assert.Equal(gold + proceeds, Server().Profile.Gold);
			Assert.Empty(Server().Market.GetMyMarketProducts());
			// opened again, no slot shows the collected sale, and only the add slot its price
			string stall = host.Do("touch Item_2502");
			Assert.DoesNotContain("\"" + host.NickName + "\"", stall);
			Assert.Single(stall.Split('\n'), l => l.Trim().StartsWith("RsUILayoutMarketSlot#") && l.Contains("\"300\""));
			Back();
		}

		[Fact]
		public void MarketFriend_AFollowedFriendsStallListsTheSale_ItsSlotBuysIt_CloseGoesBackToTheirHome()
		{
			// the fixture's user follows the seller (the friends' window's job)
			GameHost seller = SellerOfTwoItem1001();
			long key = Server(seller.UserID).Market.GetMyMarketProducts().Keys.Single();
			int count = My.GetItemCurrentCount(1001);
			Run(RsRequest._Edit_Friend(seller.UserID, REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend, seller.NickName));
			host.Do("click RsUIMessageBox m_Type2_Button_Ok");

			// the seller's home, from the friend list's profile: their stall opens their market, the sale's slot its detail
			host.Do("click RsUIWindowFriend " + Slot(host.Do("click RsUIWindowMainMenu Friend"), "RsUILayoutFriendSlot", "\"" + seller.NickName + "\""));
			host.Do("click RsUIWindowPopupFriendProfile Visit");
			string sale = Slot(host.Do("touch Item_2502"), "RsUILayoutMarketFriendSlot", "\"12\" \"x2\"");
			Assert.Contains("\"" + seller.NickName + "\"", Line(host.Do("click RsUIWindowMarketFriend " + sale), "RsUIWindowMarketSearchDetail:"));
			string screen = host.Do("click RsUIWindowMarketSearchDetail Purchase");
			Assert.Contains("\"Shop_Buy_Inven_Success\"", Line(screen, "RsUIMessageBox:"));
			Assert.Equal(sale + ": \"x2\"", Line(screen, sale + ":"));	// sold: the price is hidden

			Assert.Equal(count + 2, Server().GetItemCurrentCount(1001));
			Assert.Equal(1000 - 12, Server().Profile.Gold);
			Assert.Equal(eMarketItemState.IsAlreadySell, Server(seller.UserID).Market.FindMarketItem(key).MarketItemState);

			host.Do("click RsUIMessageBox m_Type2_Button_Ok");
			Assert.Contains("RsUIWindowFriendRoomTop:", host.Do("click RsUIWindowMarketFriend Close"));
			Assert.True(ObjectManager.instance.isFriendHome);
			host.Do("click RsUIWindowFriendRoomTop MyRoom");
		}

		[Fact]
		public void Requests_TheBoardListsTheNpcRequests()
		{
			Back();

			string screen = host.Do("touch Item_2503");

			RsDBUser server = Server();
			Assert.NotEmpty(server.Request.RequestItems[eRequestType.Npc]);
			Assert.Equal(server.Request.RequestItems[eRequestType.Npc].Count, screen.Split('\n').Count(l => l.Trim().StartsWith("RsUILayoutRequestNpcSlot#")));
		}

		[Fact]
		public void Requests_NpcRequest_DeliveringTheItemGivesTheReward_WithoutItNoneIsOffered()
		{
			Back();
			long gold = Server().Profile.Gold;
			long key = Server().Request.RequestItems[eRequestType.Npc].Values.Single(r => r.RequestDataId == 2).UniqueKey;

			// request 2 asks for 1 x item 1002 (80 gold): its slot opens the request window, which offers no delivery
			// without the item
			string screen = host.Do("click RsUIWindowRequest " + Slot(host.Do("touch Item_2503"), "RsUILayoutRequestNpcSlot", "\"80\""));
			Assert.Contains("\"Request 2\"", Line(screen, "RsUIWindowRequestInfo:"));
			Assert.DoesNotContain("Accept:", screen);

			Back();
			Cheat("item.1002.1");
			host.Do("click RsUIWindowRequest " + Slot(host.Do("touch Item_2503"), "RsUILayoutRequestNpcSlot", "\"80\""));
			host.Do("click RsUIWindowRequestInfo Accept");

			Assert.Contains("\"" + (gold + 80) + "\"", Line(host.Do("click RsUIWindowRequest Close"), "RsUIWindowRoomTop:"));
			RsDBUser server = Server();
			Assert.Null(server.Request.FindRequest(eRequestType.Npc, key));
			Assert.Equal(0, server.GetItemCurrentCount(1002));
			Assert.Equal(gold + 80, server.Profile.Gold);
		}

		[Fact]
		public void Requests_GivingUpAnNpcRequest_ReplacesItWithAWaitingOne_SkippingTheWaitCostsCash()
		{
			Back();
			if (My.LevelInfo.UserLevel < 2)
				Cheat("ulv.2");	// request 3 opens at level 2: the replacement
			SetCash(10);
			long key = Server().Request.RequestItems[eRequestType.Npc].Values.Single(r => r.RequestDataId == 1).UniqueKey;

			// request 1 (2 x item 1001): give it up, confirmed
			host.Do("click RsUIWindowRequest " + Slot(host.Do("touch Item_2503"), "RsUILayoutRequestNpcSlot", "\"50\""));
			host.Do("click RsUIWindowRequestInfo GiveUp");
			string screen = host.Do("click RsUIMessageBox m_Type2_Button_Ok");

			Assert.Null(Server().Request.FindRequest(eRequestType.Npc, key));
			RsDBRequestItem waiting = Server().Request.RequestItems[eRequestType.Npc].Values.Single(r => r.RequestDataId == 3);
			Assert.Equal(eOtherRequestState.Wait, waiting.RequestState);

			// the waiting slot shows the time left and the skip's price alone (not the old request's count and rewards); a
			// click skips the wait after the player confirms the price
			string wait = Slot(screen, "RsUILayoutRequestNpcSlot", "Time_");
			Assert.Matches("^" + wait + ": \"[^\"]*Time_[^\"]*\" \"" + RsServerConstants.Get.REQUEST_PASS_WAIT_TIME_CASH_PRICE + "\"$", Line(screen, wait + ":"));
			Assert.Contains("Cash_Pay_Ask", host.Do("click RsUIWindowRequest " + wait));
			host.Do("click RsUIMessageBox m_Type2_Button_Ok");

			int cash = 10 - RsServerConstants.Get.REQUEST_PASS_WAIT_TIME_CASH_PRICE;
			Assert.Contains("\"" + cash + "\"", Line(host.Do("click RsUIWindowRequest Close"), "RsUIWindowRoomTop:"));
			RsDBUser server = Server();
			Assert.Equal(eOtherRequestState.Normal, server.Request.FindRequest(eRequestType.Npc, waiting.UniqueKey).RequestState);
			Assert.Equal(cash, server.Profile.Cash_Free);
		}

		// the board's empty own slot, the item's slot (1002, the second material) at the lowest offer
		void ReadyARequestForItem1002()
		{
			host.Do("touch Item_2503");
			host.Do("click RsUIWindowRequest RsUILayoutRequestUserSlot#1");
			Assert.Contains("\"Item 1002\"", Line(host.Do("click RsUIWindowRequestSelect RsUILayoutRequestSelectItemSlot#2"), "m_BaseItemInfo:"));
		}

		// ... posted, confirmed
		string PostARequestForItem1002()
		{
			ReadyARequestForItem1002();
			Assert.Contains("Request_Add_Ask", host.Do("click RsUIWindowRequestReady Signup"));
			return host.Do("click RsUIMessageBox m_Type2_Button_Ok");
		}

		[Fact]
		public void Requests_PostingAPlayerRequest_PaysTheRewardAndCommission_WithoutTheGoldItIsRefused()
		{
			Back();
			SetGold(5);
			ReadyARequestForItem1002();
			Assert.Contains("\"NotEnough_Gold\"", Line(host.Do("click RsUIWindowRequestReady Signup"), "RsUIMessageBox:"));
			host.Do("click RsUIMessageBox m_Type2_Button_Cancel");
			Assert.Null(Server().Request.FindMyRequestItem());

			Back();
			SetGold(1000);
			string screen = PostARequestForItem1002();

			RsDBRequestItem mine = Server().Request.FindMyRequestItem();
			Assert.Equal(1002, mine.ItemId);
			long cost = mine.RewardValue + mine.CommissionValue;
			Assert.Contains("\"" + mine.RewardValue + "\"", Line(screen, "RsUILayoutRequestUserSlot#1:"));
			Assert.Contains("\"" + (1000 - cost) + "\"", Line(host.Do("click RsUIWindowRequest Close"), "RsUIWindowRoomTop:"));
			Assert.Equal(1000 - cost, Server().Profile.Gold);
		}

		[Fact]
		public void Requests_DeliveringAFriendsRequest_PaysItsReward_AndMailsTheItemToTheRequester()
		{
			// a second local user asks for 1 x item 1002
			GameHost requester = new GameHost();
			PostARequestForItem1002();
			RsDBRequestItem request = Server(requester.UserID).Request.FindMyRequestItem();
			Back();
			// (following the requester: the friends' window's job)
			Run(RsRequest._Edit_Friend(requester.UserID, REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend, requester.NickName));
			Cheat("item.1002.1");
			long gold = Server().Profile.Gold;
			int posts = Server(requester.UserID).PostBox.PostDict.Count;

			// the friend's request is on the board; its slot opens the request window
			host.Do("touch Item_2503");
			host.Do("click RsUIWindowRequest RsUILayoutRequestFriendSlot#1");
			Assert.Contains("\"" + requester.NickName + "\"", Line(host.Do("show"), "RsUIWindowRequestInfo:"));
			host.Do("click RsUIWindowRequestInfo Accept");

			Assert.Contains("\"" + (gold + request.RewardValue) + "\"", Line(host.Do("click RsUIWindowRequest Close"), "RsUIWindowRoomTop:"));
			Assert.Equal(gold + request.RewardValue, Server().Profile.Gold);
			Assert.Equal(0, Server().GetItemCurrentCount(1002));
			RsDBUser other = Server(requester.UserID);
			Assert.Null(other.Request.FindMyRequestItem());
			Assert.Equal(posts + 1, other.PostBox.PostDict.Count);
		}
	}
}
