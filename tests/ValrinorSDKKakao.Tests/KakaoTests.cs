/*
 * Drives the NZKakaoGameAPI, NZKakaoFriendLeaderboard and NZKakaoAgeAuthManager facades. The
 * profile and friend tests first write JSON under PlayerPrefs keys and then read it back through a
 * single facade call. The leaderboard and age check tests switch to the editor route with
 * Sdk.UseDummy and fix the reply with TestEnv.DefineResponse. In every test the payload must
 * survive the trip into typed results.
 */
using System.Linq;
using UnityEngine;
using Valrinor.SDK;
using Valrinor.SDK.Kakao;
using Valrinor.Tests;
using Xunit;

namespace ValrinorSDKKakao.Tests
{
    /// <summary>
    /// The Kakao facade: on the desktop route into LorraVio's Kakao mock (it reads the accounts
    /// stored under NZ_KakaoMockup_*), and on the editor route for the calls the mock lacks.
    /// </summary>
    public class KakaoTests
    {
        /// <summary>
        /// The three friends are kept in this order. Only mina has a playerId and appRegistered, so
        /// the paging checks can tell her apart from the two bare entries.
        /// </summary>
        const string Friends = "[{\"id\":11,\"uuid\":\"u11\",\"profileNickname\":\"mina\",\"playerId\":\"P11\",\"appRegistered\":true}," +
            "{\"id\":12,\"uuid\":\"u12\",\"profileNickname\":\"joon\"},{\"id\":13,\"uuid\":\"u13\",\"profileNickname\":\"hana\"}]";

        [Fact]
        public void MyProfileIsRead() => Sdk.Run(() =>
        {
            PlayerPrefs.SetString("NZ_KakaoMockup_me", "{\"id\":1234,\"uuid\":\"me-uuid\",\"nickname\":\"kim\",\"remainingInviteCount\":30}");

            // uuid is read as well, alongside the id and invite count.
            var me = Sdk.Call<NZResult<NZKakaoUserProfile>>(cb => NZKakaoGameAPI.RequestMe(cb));

            Assert.Equal(200, me.code);
            Assert.Equal(1234L, me.content.id);
            Assert.Equal("me-uuid", me.content.uuid);
            Assert.Equal(30, me.content.remainingInviteCount);
        });

        [Fact]
        public void RegisteredAndInvitableFriendsArePaged() => Sdk.Run(() =>
        {
            PlayerPrefs.SetString("NZ_KakaoMockup_registeredFriends", Friends);
            PlayerPrefs.SetString("NZ_KakaoMockup_invitableFriends", "[{\"id\":21,\"uuid\":\"u21\",\"profileNickname\":\"sora\"}]");

            // Offset 1 with room for 390 skips mina and returns joon and hana, while totalCount
            // still counts all three. Offset 0 returns the one invitable friend.
            var registered = Sdk.Call<NZResult<NZKakaoFriendsResponse>>(cb => NZKakaoGameAPI.RequestRegisteredFriends(1, 390, cb)).content;
            var invitable = Sdk.Call<NZResult<NZKakaoFriendsResponse>>(cb => NZKakaoGameAPI.RequestInvitableFriends(0, 390, cb)).content;

            Assert.Equal(3, registered.totalCount);
            Assert.Equal(new[] { "joon", "hana" }, registered.friendInfoList.Select(f => f.profileNickname));
            Assert.Equal("sora", Assert.Single(invitable.friendInfoList).profileNickname);
        });

        [Fact]
        public void InviteMessageIsSentToAFriend() => Sdk.Run(() =>
        {
            PlayerPrefs.SetString("NZ_KakaoMockup_invitableFriends", Friends);
            // The invitable list holds Friends here, so offset 0 with a count of 1 makes mina the
            // target.
            var friend = Sdk.Call<NZResult<NZKakaoFriendsResponse>>(cb => NZKakaoGameAPI.RequestInvitableFriends(0, 1, cb)).content.friendInfoList[0];

            // The friend record is passed back exactly as the mock returned it.
            var sent = Sdk.Call<NZResult<bool>>(cb => NZKakaoGameAPI.RequestSendInviteMessage(friend, "462", null, cb));

            Assert.Equal(200, sent.code);
            Assert.True(sent.content);
        });

        [Fact]
        public void FriendRankingsAreRead() => Sdk.Run(() =>
        {
            Sdk.UseDummy();
            // The reply's rank and score become fields of each entry, and score is read as a long,
            // hence 900L below.
            TestEnv.DefineResponse("Valrinor://KakaoFriendLeaderboard.loadFriendRankings", "[200, \"Success\", {\"seasonSeq\": 4, \"friendRankingInfos\": " +
                "[{\"friendInfo\": {\"id\": 11, \"profileNickname\": \"mina\"}, \"rank\": 1, \"score\": 900, \"isLocalPlayer\": false}]}]");

            var rankings = Sdk.Call<NZResult<NZKakaoFriendLeaderboard.NZKakaoFriendRankingResponse>>(cb => NZKakaoFriendLeaderboard.LoadFriendRankings("weekly", cb)).content;

            Assert.Equal(4, rankings.seasonSeq);
            var first = Assert.Single(rankings.friendRankingInfos);
            Assert.Equal("mina", first.friendInfo.profileNickname);
            Assert.Equal(900L, first.score);
        });

        [Fact]
        public void AgeAuthIsCheckedOnPurchase() => Sdk.Run(() =>
        {
            Sdk.UseDummy();
            // The status string expired maps onto NZKakaoAgeAuthStatus.Expired.
            TestEnv.DefineResponse("Valrinor://KakaoAgeAuthManager.checkAgeAuthOnPurchase", "[200, \"Success\", {\"ageAuthStatus\": \"expired\"}]");

            var status = Sdk.Call<NZResult<NZKakaoAgeAuthManager.NZKakaoAgeAuthStatus>>(cb => NZKakaoAgeAuthManager.CheckAgeAuthOnPurchase(cb));

            Assert.Equal(NZKakaoAgeAuthManager.NZKakaoAgeAuthStatus.Expired, status.content);
        });
    }
}
