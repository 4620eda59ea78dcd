/*
 * Runs the SDK end to end against the in-process platform server. Each test signs in with the
 * device through Sdk.Login, calls an SDK API through Sdk.Call, and checks two things: the result
 * code and the requests the server recorded in Received, keyed by URI. Sdk.Call pumps the
 * lifecycle update until the callback fires. The server and the SDK are static and shared, and
 * tests run one at a time. Tests that change server settings or app configuration put them back in
 * finally blocks, so that later tests see the defaults.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GalraLin.SDK;
using Xunit;

namespace GalraLin.Tests
{
    public class SdkJobTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so Ready runs before every test; calling it
        /// forces Sdk's static constructor, which sets the shared settings and configuration before
        /// any SDK call.
        /// </summary>
        public SdkJobTests()
        {
            Sdk.Ready();
        }

        [Fact]
        public void StartWithoutStoredSignInReadsInfodeskOverHttp()
        {
            // Start answers with two values, so they are packed into one tuple to fit the
            // one-argument callback that Sdk.Call<T> waits for; the same wrapping is used for
            // every two-value callback below.
            var (result, authorized) = Sdk.Call<(NZResult, bool)>(cb => NZApplication.Start((r, a) => cb((r, a))));

            Assert.Equal(200, result.code);
            Assert.False(authorized);
            // The app request is recorded under "http:/v2/app" and must carry the device key from
            // the editor settings, which is Sdk.DeviceId.
            Assert.Contains(Sdk.Server.Received, r => r.Key == "http:/v2/app" && (string)r.Value["deviceId"] == Sdk.DeviceId);
            // "1.0.0" is the server's default latest version, which InfodeskNoticesComeWithLogin
            // restores after raising it.
            Assert.Equal("1.0.0", NZInfodesk.currentInfodesk.appLatestVersion);
        }

        [Fact]
        public void DeviceLoginThenLogout()
        {
            Sdk.Login();

            Assert.True(NZAuth.isAuthorized);
            Assert.Equal(NZAccount.NZIdpCode.Device, NZAuth.account.idpCode);
            Assert.Equal(Sdk.Server.PlayerIdOf(Sdk.DeviceId), NZLocalPlayer.currentPlayer.playerId);

            Assert.Equal(200, Sdk.Call(cb => NZAuth.Logout(cb)).code);
            Assert.False(NZAuth.isAuthorized);
            // The request count is read before the coupon call so that the comparison after it
            // shows the refused coupon (3002) sent nothing to the server.
            int sent = Sdk.Count("coupon://v2/coupon/useForApp");
            Assert.Equal(3002, Sdk.Call(cb => NZCoupon.UseCoupon("ANY", cb)).code);
            Assert.Equal(sent, Sdk.Count("coupon://v2/coupon/useForApp"));
        }

        [Fact]
        public void CouponIsUsedOnceAndUnknownCodesAreRefused()
        {
            // Only codes added to Coupons are valid, so "WELCOME" succeeds once, then reports
            // CouponUsed, while "NOPE" was never added and is CouponInvalid.
            Sdk.Server.Coupons.Add("WELCOME");
            Sdk.Login();

            Assert.Equal(200, Sdk.Call(cb => NZCoupon.UseCoupon("WELCOME", cb)).code);
            Assert.Equal(NZResult.NZResultCode.CouponUsed, Sdk.Call(cb => NZCoupon.UseCoupon("WELCOME", cb)).code);
            Assert.Equal(NZResult.NZResultCode.CouponInvalid, Sdk.Call(cb => NZCoupon.UseCoupon("NOPE", cb)).code);
        }

        [Fact]
        public void InfodeskNoticesComeWithLogin()
        {
            // One notice whose rule and close-action strings must come back as the Daily and
            // Terminate enum values.
            Sdk.Server.Notices = new JsonArray(new JsonObject
            {
                ["noticeId"] = "n1", ["msg"] = "Maintenance at 3", ["link"] = "http://notice/1",
                ["displayRule"] = "daily", ["actionOnClose"] = "terminate",
            });
            // With the app at 1.0.0 and the server's latest at 1.1.0, the infodesk is expected to
            // report UpdateRecommended.
            Sdk.Server.LatestVersion = "1.1.0";
            try
            {
                Sdk.Login();
                var desk = NZInfodesk.currentInfodesk;
                var notice = Assert.Single(desk.notices);
                Assert.Equal("Maintenance at 3", notice.message);
                Assert.Equal(NZInfodesk.NZInfodeskNotice.NZDisplayRule.Daily, notice.displayRule);
                Assert.Equal(NZInfodesk.NZInfodeskNotice.NZActionOnClose.Terminate, notice.actionOnClose);
                Assert.Equal(NZInfodesk.NZInfodeskAppUpdateStatus.UpdateRecommended, desk.appUpdateStatus);
            }
            finally
            {
                // Clearing the notices and restoring the version keeps later logins and the Start
                // test's version check at their defaults.
                Sdk.Server.Notices = new JsonArray();
                Sdk.Server.LatestVersion = "1.0.0";
            }
        }

        [Fact]
        public void LeaderboardReportThenLoad()
        {
            Sdk.Login();
            string me = NZLocalPlayer.currentPlayer.playerId;

            // The "nick" property is saved before the score is reported so that the loaded ranking
            // entry carries it.
            Assert.Equal(200, Sdk.Call(cb => NZLeaderboard.SaveRankingProperty("nick", "kim", cb)).code);
            Assert.Equal(200, Sdk.Call(cb => NZLeaderboard.ReportScore("weekly", 700, cb)).code);
            var (myRankResult, mine) = Sdk.Call<(NZResult, NZLeaderboard.NZMyRankingResponse)>(cb => NZLeaderboard.LoadMyRanking("weekly", (r, m) => cb((r, m))));
            var (rankingsResult, top) = Sdk.Call<(NZResult, NZLeaderboard.NZRankingResponse)>(cb => NZLeaderboard.LoadRankings("weekly", 1, 10, (r, m) => cb((r, m))));

            Assert.Equal(200, myRankResult.code);
            Assert.Equal(1, mine.rankingInfo.ranking);
            Assert.Equal(700, mine.rankingInfo.score);
            Assert.Equal(1, mine.seasonSeq);
            Assert.Equal(200, rankingsResult.code);
            Assert.Equal(me, top.rankingInfos[0].playerId);
            Assert.Equal("kim", top.rankingInfos[0].rankingProperties["nick"]);
        }

        [Fact]
        public void PlayerProfileSaveThenLoad()
        {
            Sdk.Login();
            string me = NZLocalPlayer.currentPlayer.playerId;

            Assert.Equal(200, Sdk.Call(cb => NZLocalPlayer.currentPlayer.SaveCustomProperty("hat", "red", cb)).code);
            Assert.Equal("red", NZLocalPlayer.currentPlayer.GetCustomProperty("hat"));
            var (result, players) = Sdk.Call<(NZResult, List<NZPlayer>)>(cb => NZPlayer.LoadPlayers(new List<string> { me }, (r, p) => cb((r, p))));

            Assert.Equal(200, result.code);
            Assert.Equal("red", Assert.Single(players).GetCustomProperty("hat"));
        }

        [Fact]
        public void PromotionsLoadOnlyRunningOnesAndApply()
        {
            long now = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            // Seq 7 is running now (began a second ago, ends in an hour), seq 8 ended an hour ago,
            // and seq 9 is of the ending kind, so loading the starting kind is expected to return
            // seq 7 alone.
            Sdk.Server.Promotions = new JsonArray(
                new JsonObject { ["kind"] = "starting", ["seq"] = 7, ["name"] = "spring", ["applyType"] = "SHOW", ["beginTime"] = now - 1000, ["endTime"] = now + 3600000L },
                new JsonObject { ["kind"] = "starting", ["seq"] = 8, ["name"] = "old", ["beginTime"] = now - 7200000L, ["endTime"] = now - 3600000L },
                new JsonObject { ["kind"] = "ending", ["seq"] = 9, ["name"] = "bye" });
            Sdk.Login();

            var (result, list) = Sdk.Call<(NZResult, List<NZPromotion>)>(cb => NZPromotion.LoadPromotions(NZPromotion.NZPromotionType.Starting, (r, l) => cb((r, l))));
            Assert.Equal(200, result.code);
            var spring = Assert.Single(list);
            Assert.Equal(7, spring.sequence);
            Assert.Equal(NZPromotion.NZPromotionApplyType.Show, spring.applyType);
            Assert.Equal(200, Sdk.Call(cb => spring.Apply(cb)).code);
            // Apply must send the promotion's sequence number, 7, in the body of its
            // applyPromotion request.
            Assert.Equal(7, (int)Sdk.Server.Received.Last(r => r.Key == "promotion://v2/applyPromotion").Value["seq"]);

            // The ending promotion is read through LoadEndingPromotion; asking LoadPromotions for
            // the ending kind is refused with InvalidParameter.
            var (_, ending) = Sdk.Call<(NZResult, NZPromotion)>(cb => NZPromotion.LoadEndingPromotion((r, p) => cb((r, p))));
            Assert.Equal("bye", ending.name);
            var (endingListResult, _) = Sdk.Call<(NZResult, List<NZPromotion>)>(cb => NZPromotion.LoadPromotions(NZPromotion.NZPromotionType.Ending, (r, l) => cb((r, l))));
            Assert.Equal(NZResult.NZResultCode.InvalidParameter, endingListResult.code);
        }

        [Fact]
        public void MailboxPagesMarksAndDeletes()
        {
            Sdk.Login();
            string me = NZLocalPlayer.currentPlayer.playerId;
            // Three messages delivered in the order a, b, c are expected back newest first, so a
            // page of 2 holds c and b and the next page holds a.
            foreach (var title in new[] { "a", "b", "c" })
                Sdk.Server.Deliver(me, title, "gift");
            var all = NZMessage.NZMessageState.Unread | NZMessage.NZMessageState.Read;

            var (firstPageResult, page1) = Sdk.Call<(NZResult, NZMessage.NZMessageResponse)>(cb => NZMessage.LoadMessages(null, all, NZMessage.PageKeyInit, 2, (r, m) => cb((r, m))));
            Assert.Equal(200, firstPageResult.code);
            Assert.Equal(new[] { "c", "b" }, page1.messages.Select(m => m.title));
            Assert.Equal(3, page1.totalCount);
            // The second page is asked for with the key the first page returned; its own key is
            // PageKeyEnd, since no messages are left.
            var (_, page2) = Sdk.Call<(NZResult, NZMessage.NZMessageResponse)>(cb => NZMessage.LoadMessages(null, all, page1.nextPageKey, 2, (r, m) => cb((r, m))));
            Assert.Equal("a", Assert.Single(page2.messages).title);
            Assert.Equal(NZMessage.PageKeyEnd, page2.nextPageKey);

            // Marking the first page read changes the local message objects' state too, leaving
            // only "a" unread, hence the count of 1.
            Assert.Equal(200, Sdk.Call(cb => NZMessage.MarkAsReadMessages(page1.messages, cb)).code);
            Assert.Equal(NZMessage.NZMessageState.Read, page1.messages[0].state);
            Assert.Equal(1, Sdk.Call<int>(cb => NZMessage.LoadUnreadMessageCount("", (r, n) => cb(n))));

            // Deleting the second page removes "a", so a fresh first page of up to 10 holds only c
            // and b.
            Assert.Equal(200, Sdk.Call(cb => NZMessage.DeleteMessages(page2.messages, cb)).code);
            var (_, after) = Sdk.Call<(NZResult, NZMessage.NZMessageResponse)>(cb => NZMessage.LoadMessages(null, all, NZMessage.PageKeyInit, 10, (r, m) => cb((r, m))));
            Assert.Equal(new[] { "c", "b" }, after.messages.Select(m => m.title));
        }

        [Fact]
        public void MessagesTheServerDidNotDeleteKeepTheirState()
        {
            Sdk.Login();
            Sdk.Server.Deliver(NZLocalPlayer.currentPlayer.playerId, "kept", "gift");
            var (_, page) = Sdk.Call<(NZResult, NZMessage.NZMessageResponse)>(cb => NZMessage.LoadMessages(null, NZMessage.NZMessageState.Unread, NZMessage.PageKeyInit, 1, (r, m) => cb((r, m))));
            // A wrong app secret makes the re-sign-in that follows DropSessions fail, so the
            // delete cannot reach the server.
            NZApplication.SetConfiguration(new Dictionary<string, object> { { "appSecret", "wrong" } });
            try
            {
                Sdk.Server.DropSessions();	// the delete signs in again, and the server refuses the app
                Assert.False(Sdk.Call(cb => NZMessage.DeleteMessages(page.messages, cb)).isSuccess);
                // The message keeps Unread because its local state changes only when the server
                // confirms the delete.
                Assert.Equal(NZMessage.NZMessageState.Unread, page.messages[0].state);
            }
            finally
            {
                NZApplication.SetConfiguration(new Dictionary<string, object> { { "appSecret", "test-secret" } });
                Assert.Equal(200, Sdk.Call(cb => NZApplication.Resume(cb)).code);	// signs the session in again
            }
        }

        [Fact]
        public void LogsReachTheServerWithThePlayer()
        {
            Sdk.Login();
            string me = NZLocalPlayer.currentPlayer.playerId;

            // The request body must carry the signed-in player's id and the extra fields under
            // logBody.
            Assert.Equal(200, Sdk.Call(cb => NZLogBucket.SendLog("click", "menu", null, new Dictionary<string, object> { { "item", "hat" } }, cb)).code);
            Assert.Equal(200, Sdk.Call(cb => NZLogBucket.WriteActionLog(new Dictionary<string, object> { { "action", "buy" } }, cb)).code);

            var log = Sdk.Server.Received.Last(r => r.Key == "log://v2/writePlayerLogForApp").Value;
            Assert.Equal(me, (string)log["playerId"]);
            Assert.Equal("hat", (string)log["logBody"]["item"]);
            var action = Sdk.Server.Received.Last(r => r.Key == "log://v3/app/writeActionLog").Value;
            Assert.Equal("buy", (string)action["action"]);
            Assert.Equal(me, (string)action["playerId"]);
        }

        [Fact]
        public void GameServerConnectsOnLoginAnswersRequestsAndPushesItsMessages()
        {
            Sdk.Login();
            var pushed = new List<string>();
            // The listener records only the URI of each message the game server pushes.
            System.Action<string, Dictionary<string, object>> listener = (uri, body) => pushed.Add(uri);
            NZGameServer.RegisterGameServerMessageListener(listener);

            var (result, content) = Sdk.Call<(NZResult, Dictionary<string, object>)>(cb => NZGameServer.Request("myhome_game://v1/session/loginExtra",
                null, new Dictionary<string, object>(), 5000, (r, c) => cb((r, c))));
            // Pushes arrive asynchronously after the game-server login, so the pump waits for
            // GuestBookInfoGsm before asserting; the listener is removed at once so it does not
            // carry into other tests.
            Sdk.Pump(() => pushed.Any(uri => uri.EndsWith("/GuestBookInfoGsm")));
            NZGameServer.UnregisterGameServerMessageListener(listener);

            Assert.Equal(200, result.code);
            Assert.IsType<Dictionary<string, object>>(content["data"]);
            Assert.Contains(pushed, uri => uri.EndsWith("/FriendInfosGsm"));
            // The game-server session login must name the player who signed in to the platform.
            Assert.Equal(NZLocalPlayer.currentPlayer.playerId, (string)Sdk.Server.Received.Last(r => r.Key == "game:session://v2/app/login").Value["playerId"]);
        }

        [Fact]
        public void ConnectLinksTheIdpAccountToTheSignedInPlayerOnly()
        {
            Sdk.Login();
            // While signed in, Connect sends a link request naming both the current player and the
            // chosen IdP.
            Assert.Equal(200, Sdk.Call(cb => NZAuth.Connect("kakao2", cb)).code);
            var link = Sdk.Server.Received.Last(r => r.Key == "auth://v2/zat/connect").Value;
            Assert.Equal(NZLocalPlayer.currentPlayer.playerId, (string)link["playerId"]);
            Assert.Equal("kakao2", (string)link["idpCode"]);

            Assert.Equal(200, Sdk.Call(cb => NZAuth.Logout(cb)).code);
            int links = Sdk.Count("auth://v2/zat/connect");
            // After logout, Connect answers NotAuthorized, and the unchanged count shows no link
            // request was sent.
            Assert.Equal(NZResult.NZResultCode.NotAuthorized, Sdk.Call(cb => NZAuth.Connect("kakao2", cb)).code);
            Assert.Equal(links, Sdk.Count("auth://v2/zat/connect"));
        }
    }
}
