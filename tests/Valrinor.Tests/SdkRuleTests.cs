/*
 * These tests run the broker's error paths and the editor route's simulated answers. Each test
 * body runs inside `Sdk.Run`, on the single main thread, with the desktop broker restored first,
 * so a test that switches to `UseDummy` does not affect the next one. Replies that the `Call` and
 * `Blocking` helpers wait for are only delivered while `Pump` runs frames. Results are checked by
 * their codes and contents.
 */
using System;
using Valrinor.SDK;
using Xunit;

namespace Valrinor.Tests
{
    /// <summary>The broker's rules and error paths, and the jobs only the editor route answers.</summary>
    public class SdkRuleTests
    {
        [Fact]
        public void AUriWithNoDesktopImplementationAnswersClientException() => Sdk.Run(() =>
        {
            // No desktop implementation exists for this URI, so the call answers ClientException
            // instead of throwing.
            Assert.Equal(NZResult.NZResultCode.ClientException, NZLocalPush.RemoveAllNotifications().code);
        });

        [Fact]
        public void BlockingPauseIsRefusedOnTheMainThreadAndCompletesOffIt() => Sdk.Run(() =>
        {
            Sdk.Login();

            // The body runs on the main thread, where a blocking Pause throws. `Sdk.Blocking` runs
            // it on a pool task while the frames keep running.
            Assert.Throws<InvalidOperationException>(() => NZApplication.Pause());
            Assert.Equal(200, Sdk.Blocking(() => NZApplication.Pause()).code);
            // Resumes so that later tests find the sessions open.
            Assert.Equal(200, Sdk.Call<NZResult>(cb => NZApplication.Resume(cb)).code);
        });

        [Fact]
        public void AReplyThatCannotBeReadEndsAsClientExceptionNamingTheUri() => Sdk.Run(() =>
        {
            Sdk.UseDummy();
            // The reply is successful but its content has no `deepLinkUrl`. The failure to read it
            // becomes ClientException, and its description starts with the URI, unlike the
            // readable reply in InvitationGivesTheDeepLink.
            TestEnv.DefineResponse("Valrinor://Invitation.showInvitationWebView", "[200, \"Success\", {}]");

            var shown = NZInvitation.ShowInvitationWebView();

            Assert.Equal(NZResult.NZResultCode.ClientException, shown.code);
            Assert.StartsWith("Valrinor://Invitation.showInvitationWebView", shown.description);
        });

        [Fact]
        public void ATaskThatThrowsStillCompletesItsFutureAsClientException() => Sdk.Run(() =>
        {
            // The task throws instead of returning a result. Acquiring its future off the main
            // thread must still end, with ClientException.
            var future = Valrinor.SDK.Internal.Async.RunAsync<int>((Func<NZResult<int>>)(() => throw new InvalidOperationException("no reply")));

            Assert.Equal(NZResult.NZResultCode.ClientException, Sdk.Blocking(() => future.Acquire()).code);
        });

        [Fact]
        public void EditorRouteStartsFromTheShippedPresets() => Sdk.Run(() =>
        {
            Sdk.UseDummy();

            // Start's content is false here, and the infodesk version and player id come from the
            // shipped presets.
            var started = Sdk.Call<NZResult<bool>>(cb => NZApplication.Start(cb));

            Assert.Equal(200, started.code);
            Assert.False(started.content);
            Assert.Equal("1.0.0", NZInfodesk.currentInfodesk.appLatestVersion);
            Assert.Equal("editor-player", NZLocalPlayer.currentPlayer.playerId);
        });

        [Fact]
        public void LocalNotificationIsScheduled() => Sdk.Run(() =>
        {
            Sdk.UseDummy();
            TestEnv.DefineResponse("Valrinor://LocalPush.addLocalNotification",
                "[200, \"Success\", {\"localPush\": {\"fireTime\": 1700000060, \"title\": \"Crops\", \"content\": \"ready\"}}]");

            var added = NZLocalPush.AddLocalNotification(60, "Crops", "ready", null);

            // The fire time and title are read back from the defined reply, not computed from the
            // 60 passed in.
            Assert.Equal(1700000060L, added.content.fireTime);
            Assert.Equal("Crops", added.content.title);
        });

        [Fact]
        public void NewTermsAndTheirVersionAreRead() => Sdk.Run(() =>
        {
            Sdk.UseDummy();
            TestEnv.DefineResponse("Valrinor://Terms.hasNewTerms", "[200, \"Success\", {\"hasNewTerms\": true}]");
            TestEnv.DefineResponse("Valrinor://Terms.getTermsVersion", "[200, \"Success\", {\"termsVersion\": \"2024.1\"}]");

            // Both properties are read synchronously from the two responses defined above.
            Assert.True(NZTerms.hasNewTerms);
            Assert.Equal("2024.1", NZTerms.termsVersion);
        });

        [Fact]
        public void InvitationGivesTheDeepLink() => Sdk.Run(() =>
        {
            Sdk.UseDummy();
            TestEnv.DefineResponse("Valrinor://Invitation.showInvitationWebView", "[200, \"Success\", {\"deepLinkUrl\": \"zentedex://invite/7\"}]");

            Assert.Equal("zentedex://invite/7", Sdk.Call<NZResult<string>>(cb => NZInvitation.ShowInvitationWebView(cb)).content);
        });
    }
}
