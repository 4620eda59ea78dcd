using System.Collections;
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

		void SetGold(long gold) { Cheat("gold." + (gold - Server().Profile.Gold)); }

		// the room again, no message box left open; logged in as the fixture's user
		void Back()
		{
			if (RsNetwork.Get.UserID != host.UserID)
				LoginAs(host.UserID);
			RsUIWindow box;
			while ((box = ZenteDex.Start.Player.FindWindow("RsUIMessageBox")) != null)
				((RsUIMessageBox)box).CloseMsgBox();
			RsUIMode.Init(eRsUIMode.Room);
			RsUIMode.Begin(eRsUIMode.Room);
			host.Player.RunUntilIdle();
		}

		// an existing local user logs in again (straight into the room)
		void LoginAs(string userId)
		{
			GameHost.ToLoginWindow();
			host.Do("type RsUIWindowLoginMain InputName " + userId);
			host.Do("click RsUIWindowLoginMain OnButton_LoginToLocal");
			Assert.Equal(eRsGameStatus.Playing, GameHost.Status);
		}

		// the market select slot of an inventory item opens the ready window; one more than the least, at the lowest price
		void SignUpThroughReadyWindow(int itemId)
		{
			RsUIMode.WindowMarketReady.ShowMarketReadyWindow(new RsUILayoutMarketSelectSlot.MarketSelectSlotData(My.Inventory.GetStackItem(itemId)));
			host.Do("click RsUIWindowMarketReady OnButton_AddCountValue");
			host.Do("click RsUIWindowMarketReady OnButton_Market_Signup");
		}

		[Fact]
		public void Market_OpeningLoadsMySaleSlots()
		{
			Back();
			Cheat("item.1001.1");
			Run(RsRequest._Market_SignUp(1001, 1, 100, 0, 0, 0));
			RsUIMode.Begin(eRsUIMode.Market);
			Assert.Contains("RsUIWindowMarket:", host.Do("show"));

			RsDBUser server = Server();
			Assert.Equal(server.Market.GetMyMarketProducts().Keys.OrderBy(k => k), CDMarket.Get.GetMyMarketProducts().Keys.OrderBy(k => k));
			Assert.Equal(server.Market.MarketExpandId, CDMarket.Get.CurrentMarketExpandId);
			int slots = ZenteDex.GameData.DBC_MarketExpandData.GetData(server.Market.MarketExpandId).MaxCnt;
			Assert.Equal(slots - server.Market.GetMyMarketProducts().Count, CDMarket.Get.GetEmptyMyMarketSlot());
			SetGold(1000);
			foreach (long key in server.Market.GetMyMarketProducts().Keys)
				Run(RsRequest._Market_Cancel(key));
		}

		[Fact]
		public void Market_SignUp_TakesTheItems_ThenCancelReturnsThemForAFee()
		{
			Back();
			Cheat("item.1001.5");
			SetGold(1000);
			int count = My.GetItemCurrentCount(1001);
			RsUIMode.Begin(eRsUIMode.Market);
			host.Player.RunUntilIdle();

			SignUpThroughReadyWindow(1001);

			RsDBMarketItem sale = Server().Market.GetMyMarketProducts().Values.Single(m => m.ItemId == 1001);
			Assert.Equal(2, sale.ItemCount);
			Assert.Equal(count - 2, My.GetItemCurrentCount(1001));
			Assert.Equal(count - 2, Server().GetItemCurrentCount(1001));
			Assert.True(CDMarket.Get.GetMyMarketProducts().ContainsKey(sale.UniqueKey));

			// the sale's slot opens its detail window; cancelling costs a part of the price
			RsUIMode.WindowMarketProductDetail.ShowMarketProductDetailWindow(CDMarket.Get.GetMyMarketProducts()[sale.UniqueKey]);
			host.Do("click RsUIWindowMarketProductDetail OnButton_MarketProdectCancel");

			long fee = (long)System.Math.Round(sale.RewardAllValue * RsServerConstants.Get.MARKET_CANCEL_RATE);
			Assert.Equal(count, My.GetItemCurrentCount(1001));
			Assert.Equal(1000 - fee, My.Profile.Gold);
			Assert.False(CDMarket.Get.GetMyMarketProducts().ContainsKey(sale.UniqueKey));
			RsDBUser server = Server();
			Assert.Empty(server.Market.GetMyMarketProducts());
			Assert.Equal(count, server.GetItemCurrentCount(1001));
			Assert.Equal(1000 - fee, server.Profile.Gold);
		}

		[Fact]
		public void Market_CancelWithoutGoldForTheFee_IsRefusedByTheWindow()
		{
			Back();
			Cheat("item.1001.5");
			RsUIMode.Begin(eRsUIMode.Market);
			host.Player.RunUntilIdle();
			SignUpThroughReadyWindow(1001);
			long key = Server().Market.GetMyMarketProducts().Keys.Single();
			SetGold(0);

			RsUIMode.WindowMarketProductDetail.ShowMarketProductDetailWindow(CDMarket.Get.GetMyMarketProducts()[key]);
			host.Do("click RsUIWindowMarketProductDetail OnButton_MarketProdectCancel");

			Assert.NotNull(ZenteDex.Start.Player.FindWindow("RsUIMessageBox"));
			Assert.True(CDMarket.Get.GetMyMarketProducts().ContainsKey(key));
			Assert.NotNull(Server().Market.FindMarketItem(key));
			// clean up: with gold the cancel goes through
			SetGold(1000);
			Run(RsRequest._Market_Cancel(key));
			Assert.Empty(Server().Market.GetMyMarketProducts());
		}

		[Fact]
		public void Market_OpenASlot_PaysAndAddsTheSlot_ANextOneWithoutCashIsRefused()
		{
			Back();
			RsUIMode.Begin(eRsUIMode.Market);
			host.Player.RunUntilIdle();
			if (Server().Market.MarketExpandId == 0)
			{
				SetGold(300);
				int empty = CDMarket.Get.GetEmptyMyMarketSlot();
				// the market's add-slot slot opens the extend popup
				RsUIMode.WindowPopupExtend.ShowMarketExtendWindow(null);
				host.Do("click RsUIWindowPopupExtend OnButton_Extend");

				Assert.Equal(1, CDMarket.Get.CurrentMarketExpandId);
				Assert.Equal(empty + 1, CDMarket.Get.GetEmptyMyMarketSlot());
				Assert.Equal(0, My.Profile.Gold);
				Assert.Equal(1, Server().Market.MarketExpandId);
				Assert.Equal(0, Server().Profile.Gold);
			}

			// the next slot costs 10 cash, the user has none: refused, nothing opened
			Cheat("cash_f." + (-Server().Profile.Cash_Free));
			Run(RsRequest._Market_Open_Slot());
			Assert.Equal(1, Server().Market.MarketExpandId);
			Assert.Equal(1, CDMarket.Get.CurrentMarketExpandId);
		}

		[Fact]
		public void Market_AnotherPlayerFindsAndBuysTheSale_ThenTheSellerCollectsTheGold()
		{
			// a second local user puts 2 x item 1001 on sale
			GameHost seller = new GameHost();
			Cheat("item.1001.5");
			Run(RsRequest._Market_SignUp(1001, 2, 10, 0, 0, 0));
			RsDBMarketItem sale = Server(seller.UserID).Market.GetMyMarketProducts().Values.Single();
			LoginAs(host.UserID);
			Back();
			SetGold(1000);
			int count = My.GetItemCurrentCount(1001);
			RsUIMode.Begin(eRsUIMode.Market);
			host.Player.RunUntilIdle();

			// search by name: the server counts the sales of the matching items
			host.Do("type RsUIWindowMarket m_SearchInput Item 1001");
			host.Do("click RsUIWindowMarket OnButton_SearchProduct");
			Assert.False(CDMarket.Get.IsShowSearchInfo);
			// the item's product slot lists the sellers; the seller's slot opens the purchase window
			Run(RsRequest._Market_Product_Detail(1001));
			Assert.Contains("RsUIWindowMarketSearch", host.Do("show"));
			RsUIMode.WindowMarketSearchDetail.ShowMarketSearchDetailWindow(seller.NickName, "", new CDMarketItem(sale));
			host.Do("click RsUIWindowMarketSearchDetail OnButton_MarketProdectPurchase");

			Assert.Equal(1000 - 20, My.Profile.Gold);
			Assert.Equal(count + 2, My.GetItemCurrentCount(1001));
			Assert.Equal(1000 - 20, Server().Profile.Gold);
			Assert.Equal(eMarketItemState.IsAlreadySell, Server(seller.UserID).Market.FindMarketItem(sale.UniqueKey).MarketItemState);

			// sold: a second purchase is refused, nothing is paid
			Run(RsRequest._Market_Purchase(seller.UserID, sale.UniqueKey));
			Assert.Equal(1000 - 20, Server().Profile.Gold);
			Assert.Equal(count + 2, My.GetItemCurrentCount(1001));

			// the seller's sold slot collects the price less the commission
			LoginAs(seller.UserID);
			long gold = My.Profile.Gold;
			RsUIMode.Begin(eRsUIMode.Market);
			host.Player.RunUntilIdle();
			Assert.True(CDMarket.Get.IsAlreadySellMarketItem());
			Run(RsRequest._Market_Receive_Reward(sale.UniqueKey));

			long proceeds = 20 - (long)System.Math.Round(20 * RsServerConstants.Get.MARKET_COMMISION_RATE);
			Assert.Equal(gold + proceeds, My.Profile.Gold);
			Assert.Empty(CDMarket.Get.GetMyMarketProducts());
			Assert.Equal(gold + proceeds, Server().Profile.Gold);
			Assert.Empty(Server().Market.GetMyMarketProducts());
			Back();
		}

		// what the request window's NPC slot holds (the list builds it from the table row)
		static RsUILayoutRequestNpcSlot.RequestNpcSlotData NpcSlot(CDRequestItem request)
		{
			return new RsUILayoutRequestNpcSlot.RequestNpcSlotData(request, ZenteDex.GameData.DBC_RequestData.GetData(request.RequestDataId));
		}

		CDRequestItem Npc(int requestDataId)
		{
			return CDRequest.Get.GetRequestItems()[eRequestType.Npc].Values.FirstOrDefault(r => r.RequestDataId == requestDataId);
		}

		[Fact]
		public void Requests_OpeningListsTheNpcRequests()
		{
			Back();
			RsUIMode.Begin(eRsUIMode.Request);
			Assert.Contains("RsUIWindowRequest", host.Do("show"));

			var server = Server().Request.RequestItems[eRequestType.Npc].Keys.OrderBy(k => k);
			Assert.Equal(server, CDRequest.Get.GetRequestItems()[eRequestType.Npc].Keys.OrderBy(k => k));
			Assert.NotEmpty(server);
		}

		[Fact]
		public void Requests_NpcRequest_DeliveringTheItemGivesTheReward_WithoutItItIsRefused()
		{
			Back();
			RsUIMode.Begin(eRsUIMode.Request);
			host.Player.RunUntilIdle();
			CDRequestItem request = Npc(2);
			Assert.NotNull(request);
			Assert.Equal(0, My.GetItemCurrentCount(1002));
			long gold = My.Profile.Gold;

			// the NPC's slot opens the request window; the item (1 x 1002) is not there
			RsUIMode.WindowRequestInfo.SetRequestInfoByNpc(NpcSlot(request));
			host.Do("click RsUIWindowRequestInfo OnButton_RequestAccept");
			Assert.NotNull(Server().Request.FindRequest(eRequestType.Npc, request.UniqueKey));
			Assert.Equal(gold, Server().Profile.Gold);

			Cheat("item.1002.1");
			RsUIMode.WindowRequestInfo.SetRequestInfoByNpc(NpcSlot(request));
			host.Do("click RsUIWindowRequestInfo OnButton_RequestAccept");

			Assert.Equal(0, My.GetItemCurrentCount(1002));
			Assert.Equal(gold + 80, My.Profile.Gold);
			Assert.False(CDRequest.Get.GetRequestItems()[eRequestType.Npc].ContainsKey(request.UniqueKey));
			RsDBUser server = Server();
			Assert.Null(server.Request.FindRequest(eRequestType.Npc, request.UniqueKey));
			Assert.Equal(0, server.GetItemCurrentCount(1002));
			Assert.Equal(gold + 80, server.Profile.Gold);
		}

		[Fact]
		public void Requests_GivingUpAnNpcRequest_ReplacesItWithAWaitingOne_PassingTheWaitMakesItReadyForCash()
		{
			Back();
			if (My.LevelInfo.UserLevel < 2)
				Cheat("ulv.2");	// request 3 opens at level 2: the replacement
			Cheat("cash_f." + (10 - Server().Profile.Cash_Free));
			RsUIMode.Begin(eRsUIMode.Request);
			host.Player.RunUntilIdle();
			CDRequestItem request = Npc(1);

			RsUIMode.WindowRequestInfo.SetRequestInfoByNpc(NpcSlot(request));
			host.Do("click RsUIWindowRequestInfo OnButton_RequestGiveUp");
			host.Do("click RsUIMessageBox OnButtonOk");

			Assert.False(CDRequest.Get.GetRequestItems()[eRequestType.Npc].ContainsKey(request.UniqueKey));
			Assert.Null(Server().Request.FindRequest(eRequestType.Npc, request.UniqueKey));
			RsDBRequestItem waiting = Server().Request.RequestItems[eRequestType.Npc].Values.Single(r => r.RequestDataId == 3);
			Assert.Equal(eOtherRequestState.Wait, waiting.RequestState);
			CDRequestItem cdWaiting = CDRequest.Get.GetRequestItems()[eRequestType.Npc][waiting.UniqueKey];
			Assert.Equal(eOtherRequestState.Wait, cdWaiting.RequestState);

			// the waiting slot's "skip the wait", after the player confirms the price
			Run(RsRequest._Reset_Request(cdWaiting));

			int cash = 10 - RsServerConstants.Get.REQUEST_PASS_WAIT_TIME_CASH_PRICE;
			Assert.Equal(eOtherRequestState.Normal, CDRequest.Get.GetRequestItems()[eRequestType.Npc][waiting.UniqueKey].RequestState);
			Assert.Equal(cash, My.Profile.Cash_Free);
			RsDBUser server = Server();
			Assert.Equal(eOtherRequestState.Normal, server.Request.FindRequest(eRequestType.Npc, waiting.UniqueKey).RequestState);
			Assert.Equal(cash, server.Profile.Cash_Free);
		}

		[Fact]
		public void Requests_PostingAPlayerRequest_PaysTheRewardAndCommission()
		{
			Back();
			SetGold(1000);
			RsUIMode.Begin(eRsUIMode.Request);
			host.Player.RunUntilIdle();

			// the select window's item slot opens the ready window
			RsUIMode.WindowRequestReady.ShowRequestReadyWindow(ZenteDex.GameData.DBC_ItemData.GetData(1002));
			long cost = CDRequestReady.Get.AllPriceValue;
			host.Do("click RsUIWindowRequestReady OnButton_Request_Signup");
			host.Do("click RsUIMessageBox OnButtonOk");

			RsDBRequestItem mine = Server().Request.FindMyRequestItem();
			Assert.NotNull(mine);
			Assert.Equal(1002, mine.ItemId);
			Assert.Equal(1000 - cost, Server().Profile.Gold);
			Assert.Equal(1000 - cost, My.Profile.Gold);
			Assert.True(CDRequest.Get.GetRequestItems()[eRequestType.Me].ContainsKey(mine.UniqueKey));
		}

		[Fact]
		public void Requests_DeliveringAFriendsRequest_PaysItsReward_AndMailsTheItemToTheRequester()
		{
			// a second local user asks for 1 x item 1002 at 30 gold (3 gold commission)
			GameHost requester = new GameHost();
			Cheat("gold.100");
			Run(RsRequest._Signup_Request(1002, 1, 30, 3));
			long key = Server(requester.UserID).Request.FindMyRequestItem().UniqueKey;
			LoginAs(host.UserID);
			Back();
			Run(RsRequest._Edit_Friend(requester.UserID, REQ_PROFILE_EDIT_FRIEND.eEditState.AddFriend, requester.NickName));
			Cheat("item.1002.1");
			long gold = My.Profile.Gold;
			int posts = Server(requester.UserID).PostBox.PostDict.Count;

			// the friend's request is in the list; its slot opens the request window
			RsUIMode.Begin(eRsUIMode.Request);
			host.Player.RunUntilIdle();
			CDRequestItem request = CDRequest.Get.GetRequestItems()[eRequestType.Friend][key];
			RsUIMode.WindowRequestInfo.SetRequestInfoByFriend(new RsUILayoutRequestFriendSlot.RequestFriendSlotData(request));
			host.Do("click RsUIWindowRequestInfo OnButton_RequestAccept");

			Assert.Equal(gold + 30, My.Profile.Gold);
			Assert.Equal(0, My.GetItemCurrentCount(1002));
			Assert.False(CDRequest.Get.GetRequestItems()[eRequestType.Friend].ContainsKey(key));
			Assert.Equal(gold + 30, Server().Profile.Gold);
			RsDBUser other = Server(requester.UserID);
			Assert.Null(other.Request.FindMyRequestItem());
			Assert.Equal(posts + 1, other.PostBox.PostDict.Count);
		}
	}
}
