/*
 * Tests the LorraVio layer. Its NZKakaoGameAPI mock reads the profile and friend lists stored as
 * JSON under PlayerPrefs keys. Its coupon popup is driven through PlayerLoopStandIn, which types
 * text into the GUI, presses its buttons and runs frames until the popup calls back.
 */
using System;
using System.Linq;
using System.Threading;
using GalraLin.Internal;
using GalraLin.SDK;
using GalraLin.Tests;
using LorraVio.SDK;
using UnityEngine;
using Xunit;

namespace LorraVio.Tests
{
    public class LorraVioTests
    {
        public LorraVioTests()
        {
            Sdk.Ready();
        }

        [Fact]
        public void KakaoMockRequestMeReadsTheStoredProfile()
        {
            // RequestMe reads this key, and the JSON fields map onto id, nickname and
            // remainingInviteCount.
            PlayerPrefs.SetString("NZ_KakaoMockup_me", "{\"id\":1234,\"nickname\":\"kim\",\"remainingInviteCount\":30}");

            var (result, me) = Sdk.Call<(NZResult, NZKakaoUserProfile)>(cb => NZKakaoGameAPI.RequestMe((r, p) => cb((r, p))));

            Assert.Equal(200, result.code);
            Assert.Equal(1234L, me.id);
            Assert.Equal("kim", me.nickname);
            Assert.Equal(30, me.remainingInviteCount);
        }

        [Fact]
        public void KakaoMockFriendsArePagedFromTheStoredList()
        {
            PlayerPrefs.SetString("NZ_KakaoMockup_registeredFriends",
                "[{\"id\":1,\"profileNickname\":\"a\"},{\"id\":2,\"profileNickname\":\"b\"},{\"id\":3,\"profileNickname\":\"c\",\"appRegistered\":true}]");

            // With three stored friends, arguments 1 and 5 return b and c. The first argument
            // skips entries from the start, so a is left out, while totalCount still reports all
            // three.
            var (result, friends) = Sdk.Call<(NZResult, NZKakaoFriendsResponse)>(cb => NZKakaoGameAPI.RequestRegisteredFriends(1, 5, (r, f) => cb((r, f))));

            Assert.Equal(200, result.code);
            Assert.Equal(3, friends.totalCount);
            Assert.Equal(new[] { "b", "c" }, friends.friendInfoList.Select(f => f.profileNickname));
            // appRegistered in the stored JSON becomes isAppRegistered on the friend.
            Assert.True(friends.friendInfoList[1].isAppRegistered);
        }

        [Fact]
        public void CouponPopupUsesTheTypedCodeAndCloses()
        {
            Sdk.Server.Coupons.Add("POPUP1");
            Sdk.Login();

            NZResult result = null;
            LorraVio.SDK.NZCoupon.ShowCouponPopup(r => result = r);
            GameObject ui = null;
            // GameObject.Find may throw InvalidOperationException here, so the probe swallows the
            // exception and keeps pumping until an object named UI exists.
            Sdk.Pump(() => { try { ui = GameObject.Find("UI"); } catch (InvalidOperationException) { } return ui != null; });
            Thread.Sleep(50);
            PlayerLoopStandIn.TypeGuiText("POPUP1");
            PlayerLoopStandIn.PressGuiButton("OK");
            // Frames must keep running for the popup to send the coupon and call back. The extra
            // frame afterwards lets the popup close, so UI is gone.
            Sdk.Pump(() => { PlayerLoopStandIn.RunFrame(); return result != null; });
            PlayerLoopStandIn.RunFrame();

            Assert.Equal(200, result.code);
            Assert.Equal("POPUP1", (string)Sdk.Server.Received.Last(r => r.Key == "coupon://v2/coupon/useForApp").Value["couponCode"]);
            Assert.Null(GameObject.Find("UI"));
        }
    }
}
