/*
 * Runs the same jobs as the GalraLin tests through the Valrinor facade. There, each callback gets
 * a single NZResult or NZResult<T>, with the payload in content instead of separate arguments, so
 * Sdk.Call is given that type directly. Each test body runs inside Sdk.Run. Settings changed on
 * the shared Sdk.Server are reset in finally blocks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Valrinor.SDK;
using Xunit;

namespace Valrinor.Tests
{
    /// <summary>One test a job, on the desktop route (InterfaceBrokerNative into GalraLin and LorraVio).</summary>
    public class SdkJobTests
    {
        [Fact]
        public void StartReadsTheInfodesk() => Sdk.Run(() =>
        {
            // An AppOption entry set on the server comes back through desk.appOption.Get under the
            // same key.
            Sdk.Server.LatestVersion = "1.2.0";
            Sdk.Server.AppOption["cdnAddr1"] = "http://cdn.test/";
            // The bool in content is the stored sign-in flag, which the editor route test asserts
            // as false.
            var started = Sdk.Call<NZResult<bool>>(cb => NZApplication.Start(cb));

            Assert.Equal(200, started.code);
            var desk = NZInfodesk.currentInfodesk;
            Assert.Equal("1.2.0", desk.appLatestVersion);
            Assert.Equal("http://cdn.test/", desk.appOption.Get("cdnAddr1"));
        });

        [Fact]
        public void DeviceLoginNamesThePlayerAndLogoutEndsIt() => Sdk.Run(() =>
        {
            Sdk.Login();

            Assert.True(NZAuth.isAuthorized);
            Assert.Equal(Sdk.Server.PlayerIdOf(Sdk.DeviceId), NZLocalPlayer.currentPlayer.playerId);
            // The account is read from NZAuth.idpAccount here, where the GalraLin tests read
            // NZAuth.account.
            Assert.Equal(NZIdpAccount.NZIdpCode.Device, NZAuth.idpAccount.idpCode);

            Assert.Equal(200, Sdk.Call<NZResult>(cb => NZAuth.Logout(cb)).code);
            Assert.False(NZAuth.isAuthorized);
        });

        [Fact]
        public void GameServerRequestIsAnsweredAndTheConnectionReported() => Sdk.Run(() =>
        {
            bool connected = false;
            // The |= keeps connected true once a Connected state has been seen, even if later
            // notifications report other states.
            System.Action<NZGameServer.NZGameServerState, NZResult> listener = (state, result) => connected |= state == NZGameServer.NZGameServerState.Connected;
            // The listener is registered before Login, so the connection made during sign-in is
            // not missed.
            NZGameServer.RegisterGameServerConnectionListener(listener);
            Sdk.Login();

            var reply = Sdk.Call<NZResult<Dictionary<string, object>>>(cb =>
                NZGameServer.Request("myhome_game://v1/session/resetDailyUserGameData", null, new Dictionary<string, object>(), 5000, cb));
            // The connection notice may come after the reply, so the test pumps for it before
            // removing the listener.
            Sdk.Pump(() => connected);
            NZGameServer.UnregisterGameServerConnectionListener(listener);

            Assert.Equal(200, reply.code);
            // data holds loosely typed values, and Convert.ToInt64 accepts whichever numeric type
            // the parser produced.
            Assert.True(System.Convert.ToInt64(((Dictionary<string, object>)reply.content["data"])["intervalNextDailyReset"]) > 0);
        });

        [Fact]
        public void CouponIsUsedOnce() => Sdk.Run(() =>
        {
            Sdk.Server.Coupons.Add("VAL-1");
            Sdk.Login();

            Assert.Equal(200, Sdk.Call<NZResult>(cb => NZCoupon.UseCoupon("VAL-1", cb)).code);
            Assert.Equal(460, Sdk.Call<NZResult>(cb => NZCoupon.UseCoupon("VAL-1", cb)).code);
        });

        [Fact]
        public void InfodeskNoticesAreRead() => Sdk.Run(() =>
        {
            // Only three notice fields are given, and the notice must still be read without
            // displayRule or actionOnClose.
            Sdk.Server.Notices = new JsonArray(new JsonObject { ["noticeId"] = "n1", ["msg"] = "Maintenance", ["link"] = "http://n/1" });
            try
            {
                Sdk.Login();
                Assert.Equal("Maintenance", Assert.Single(NZInfodesk.currentInfodesk.notices).message);
            }
            finally
            {
                Sdk.Server.Notices = new JsonArray();
            }
        });

        [Fact]
        public void ReportedScoresAreRanked() => Sdk.Run(() =>
        {
            Sdk.Login();
            Assert.Equal(200, Sdk.Call<NZResult>(cb => NZLeaderboard.ReportScore("weekly", 420, cb)).code);

            var mine = Sdk.Call<NZResult<NZLeaderboard.NZMyRankingResponse>>(cb => NZLeaderboard.LoadMyRanking("weekly", cb));
            var top = Sdk.Call<NZResult<NZLeaderboard.NZRankingResponse>>(cb => NZLeaderboard.LoadRankings("weekly", 1, 10, cb));

            Assert.Equal(1, mine.content.rankingInfo.ranking);
            Assert.Equal(420, mine.content.rankingInfo.score);
            // Assert.Single means the weekly board returned only this player's row.
            Assert.Equal(Sdk.Server.PlayerIdOf(Sdk.DeviceId), Assert.Single(top.content.rankingInfos).playerId);
        });

        [Fact]
        public void PlayersAreLoadedById() => Sdk.Run(() =>
        {
            Sdk.Login();
            var id = Sdk.Server.PlayerIdOf(Sdk.DeviceId);

            // The unknown id is dropped from the reply instead of failing the call: two ids go in
            // and one player comes out.
            var players = Sdk.Call<NZResult<List<NZPlayer>>>(cb => NZPlayer.LoadPlayers(new List<string> { id, "nobody" }, cb));

            Assert.Equal(id, Assert.Single(players.content).playerId);
        });

        [Fact]
        public void PromotionsAreLoadedAndApplied() => Sdk.Run(() =>
        {
            // The kind hidden matches NZPromotionType.Hidden, and CLICK maps to
            // NZPromotionApplyType.Click.
            Sdk.Server.Promotions.Add(new JsonObject { ["seq"] = 31, ["name"] = "Spring", ["kind"] = "hidden", ["applyType"] = "CLICK" });
            Sdk.Login();

            var loaded = Sdk.Call<NZResult<List<NZPromotion>>>(cb => NZPromotion.LoadPromotions(NZPromotion.NZPromotionType.Hidden, cb));
            var promotion = Assert.Single(loaded.content);

            Assert.Equal(31, promotion.sequence);
            Assert.Equal(NZPromotion.NZPromotionApplyType.Click, promotion.applyType);
            Assert.Equal(200, Sdk.Call<NZResult>(cb => promotion.Apply(cb)).code);
        });

        [Fact]
        public void PushOptionsAreKept() => Sdk.Run(() =>
        {
            // No sign-in comes before these calls, and each change must show in IsEnablePush at
            // once.
            Assert.Equal(200, Sdk.Call<NZResult>(cb => NZPush.EnablePush(NZPush.PushOptionNight, true, cb)).code);
            Assert.True(NZPush.IsEnablePush(NZPush.PushOptionNight));

            Assert.Equal(200, Sdk.Call<NZResult>(cb => NZPush.EnablePush(NZPush.PushOptionNight, false, cb)).code);
            Assert.False(NZPush.IsEnablePush(NZPush.PushOptionNight));
        });

        [Fact]
        public void ActionLogReachesTheLogServer() => Sdk.Run(() =>
        {
            Sdk.Login();

            var result = Sdk.Call<NZResult>(cb => NZLogBucket.WriteActionLog(new Dictionary<string, object> { { "act", "open-shop" } }, cb));

            Assert.Equal(200, result.code);
            Assert.Contains(Sdk.Server.Received, r => r.Key.StartsWith("log://") && (string)r.Value["act"] == "open-shop");
        });

        [Fact]
        public void MailboxMessagesAreLoadedReadAndDeleted() => Sdk.Run(() =>
        {
            Sdk.Login();
            var id = Sdk.Server.PlayerIdOf(Sdk.DeviceId);
            Sdk.Server.Deliver(id, "Gift", "for you");

            var page = Sdk.Call<NZResult<NZMessage.NZMessageResponse>>(cb =>
                NZMessage.LoadMessages(null, NZMessage.NZMessageState.All, NZMessage.PageKeyInit, 100, cb));
            // The message is picked out by title, which separates it from any others in the
            // mailbox.
            var gift = page.content.messages.Single(m => m.title == "Gift");
            Assert.Equal(NZMessage.NZMessageState.Unread, gift.state);
            // The count is read before marking, so the check below holds whatever else is unread:
            // marking one message lowers it by exactly one.
            int unread = Sdk.Call<NZResult<int>>(cb => NZMessage.LoadUnreadMessageCount("", cb)).content;

            Assert.Equal(200, Sdk.Call<NZResult>(cb => NZMessage.MarkAsReadMessages(new List<NZMessage> { gift }, cb)).code);
            Assert.Equal(unread - 1, Sdk.Call<NZResult<int>>(cb => NZMessage.LoadUnreadMessageCount("", cb)).content);
            Assert.Equal(200, Sdk.Call<NZResult>(cb => NZMessage.DeleteMessages(new List<NZMessage> { gift }, cb)).code);
            page = Sdk.Call<NZResult<NZMessage.NZMessageResponse>>(cb =>
                NZMessage.LoadMessages(null, NZMessage.NZMessageState.All, NZMessage.PageKeyInit, 100, cb));
            // The message is looked up by messageId after the delete, so other messages in the
            // list do not affect the check.
            Assert.DoesNotContain(page.content.messages, m => m.messageId == gift.messageId);
        });

        [Fact]
        public void StartingPromotionPopupsReachTheDesktopDialogs() => Sdk.Run(() =>
        {
            Sdk.Login();

            // On the desktop route the starting promotion popups complete with 200 and an empty
            // string as content.
            var shown = Sdk.Call<NZResult<string>>(cb => NZPromotionUI.ShowStartingPromotionPopups(cb));

            Assert.Equal(200, shown.code);
            Assert.Equal("", shown.content);
        });
    }
}
