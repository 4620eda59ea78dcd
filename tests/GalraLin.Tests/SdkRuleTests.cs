/*
 * These tests check the GalraLin SDK's rules against the test server: when the token is refreshed,
 * how lost or closed sessions recover, and which result code each failing path reports. Each test
 * signs in first and then changes server timings, client configuration or the session state. Its
 * finally block puts that setting back and, where it matters, resumes or waits for a fresh token,
 * because the SDK state and `Sdk.Server` carry over from one test to the next.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GalraLin.SDK;
using Xunit;

namespace GalraLin.Tests
{
    public class SdkRuleTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so `Sdk.Ready()` runs before every test.
        /// </summary>
        public SdkRuleTests()
        {
            Sdk.Ready();
        }

        [Fact]
        public void HeartbeatRefreshesZatOnlyWhenLessThan20MinutesLeft()
        {
            // A one-second heartbeat lets the test see several beats within a short pump.
            Sdk.Server.HeartbeatIntervalMs = 1000;
            try
            {
                // With one hour (3,600,000 ms) left, the next two heartbeats must not trigger a
                // refresh.
                Sdk.Server.ZatLifetimeMs = 60 * 60 * 1000;
                Sdk.Login();
                int beats = Sdk.Count("presence://v2/player/heartbeat"), refreshes = Sdk.Count("auth://v2/zat/refreshToken");
                // Waits for two more heartbeats past the count taken just after sign-in.
                Sdk.Pump(() => Sdk.Count("presence://v2/player/heartbeat") >= beats + 2);
                Assert.Equal(refreshes, Sdk.Count("auth://v2/zat/refreshToken"));

                // A 19-minute token is under the 20-minute threshold, so a heartbeat should
                // refresh it and change the access token.
                Sdk.Server.ZatLifetimeMs = 19 * 60 * 1000;
                Sdk.Login();
                string zat = NZAuth.accessToken;
                Sdk.Pump(() => NZAuth.accessToken != zat);
                // The refresh request must carry the old token as its `zat` field.
                Assert.Equal(zat, (string)Sdk.Server.Received.Last(r => r.Key == "auth://v2/zat/refreshToken").Value["zat"]);
                Assert.True(NZAuth.isAuthorized);
            }
            finally
            {
                Sdk.Server.HeartbeatIntervalMs = 120 * 1000;
                Sdk.Server.ZatLifetimeMs = 60 * 60 * 1000;
                // Waits until the user is signed out or holds a token expiring more than 30
                // minutes from now. Only a token issued under the restored one-hour lifetime
                // passes, so the next test does not start with a 19-minute token.
                long later = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + 30 * 60 * 1000;
                Sdk.Pump(() => !NZAuth.isAuthorized || GalraLin.Internal.NZCore.instance.authData.expiryTime > later);
            }
        }

        [Fact]
        public void RequestOnALostSessionReconnectsAndSignsInWithTheZat()
        {
            Sdk.Login();
            int logins = Sdk.Count("auth://v2/zat/login");

            Sdk.Server.DropSessions();
            Thread.Sleep(200);
            // The leaderboard report is the request made on the dropped session, and it must still
            // answer 200.
            Assert.Equal(200, Sdk.Call(cb => NZLeaderboard.ReportScore("daily", 5, cb)).code);

            // Exactly one extra zat sign-in shows the reconnect signed in again once.
            Assert.Equal(logins + 1, Sdk.Count("auth://v2/zat/login"));
            Assert.True(NZAuth.isAuthorized);
        }

        [Fact]
        public void DeviceResumeWhoseInfodeskFailsIsAnsweredWithTheInfodesksResult()
        {
            Sdk.Login();
            // An empty app version makes the infodesk step of Resume fail. Resume is expected to
            // pass on that step's code, 4000.
            NZApplication.SetConfiguration(new Dictionary<string, object> { { "appVersion", "" } });
            try
            {
                Assert.Equal(4000, Sdk.Call(cb => NZApplication.Resume(cb)).code);
            }
            finally
            {
                // Restores the version and resumes, so later tests begin with open sessions.
                NZApplication.SetConfiguration(new Dictionary<string, object> { { "appVersion", "1.0.0" } });
                Assert.Equal(200, Sdk.Call(cb => NZApplication.Resume(cb)).code);
            }
        }

        [Fact]
        public void StartWhoseInfodeskAnswersAnErrorWithNoContentIsAnsweredWithThatError()
        {
            Sdk.Login();
            Assert.Equal(200, Sdk.Call(cb => NZAuth.Logout(cb)).code);	// no stored sign-in: Start reads the infodesk over HTTP
            // Binding port 0 makes the OS pick a free port. The listener is stopped again so the
            // HttpListener can take the same port.
            var port = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            port.Start();
            string url = "http://localhost:" + ((System.Net.IPEndPoint)port.LocalEndpoint).Port + "/v2/app/";
            port.Stop();
            var desk = new System.Net.HttpListener();
            desk.Prefixes.Add(url);
            desk.Start();
            // Answers only the first request, with a body that carries status 503 and no other
            // content.
            desk.BeginGetContext(ar =>
            {
                var response = desk.EndGetContext(ar).Response;
                byte[] body = System.Text.Encoding.UTF8.GetBytes("{\"status\":503,\"desc\":\"Maintenance\"}");
                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
            }, null);
            NZApplication.SetConfiguration(new Dictionary<string, object> { { "infodeskUrl", url } });
            try
            {
                // Start reports its result together with a flag. Only the result's code is checked
                // against the infodesk's 503.
                Assert.Equal(503, Sdk.Call<(NZResult, bool)>(cb => NZApplication.Start((r, a) => cb((r, a)))).Item1.code);
            }
            finally
            {
                desk.Close();
                // Puts the server's full configuration back, including its own infodesk URL.
                NZApplication.SetConfiguration(Sdk.Server.Configuration);
            }
        }

        [Fact]
        public void ResumeAgainstARefusedAddressIsAnsweredWithTheOpensFailure()
        {
            Sdk.Login();
            // Nothing listens on port 1 of the loopback address, so the session socket's open
            // fails. Resume must report that failure's code, 1001.
            NZApplication.SetConfiguration(new Dictionary<string, object> { { "sessionUrl", "ws://127.0.0.1:1/session" } });
            try
            {
                Assert.Equal(1001, Sdk.Call(cb => NZApplication.Resume(cb)).code);
            }
            finally
            {
                NZApplication.SetConfiguration(Sdk.Server.Configuration);
                // Resuming against the restored session URL must succeed before the next test
                // runs.
                Assert.Equal(200, Sdk.Call(cb => NZApplication.Resume(cb)).code);
            }
        }

        [Fact]
        public void GameServerRequestAfterTheSessionsClosedIsAnsweredWithATimeout()
        {
            Sdk.Login();
            GalraLin.Internal.NZLifecycleListener.Notify(GalraLin.Internal.NZLifecycleEvent.Disable);	// closes the sessions, the game server's too
            try
            {
                var (result, content) = Sdk.Call<(NZResult, Dictionary<string, object>)>(cb => NZGameServer.Request("myhome_game://v1/session/loginExtra",
                    null, new Dictionary<string, object>(), 5000, (r, c) => cb((r, c))));
                // With the sessions closed and no Enable sent, the 5000 ms request ends with code
                // 2001.
                Assert.Equal(2001, result.code);
            }
            finally
            {
                GalraLin.Internal.NZLifecycleListener.Notify(GalraLin.Internal.NZLifecycleEvent.Enable);
                // Only an Enable followed by Resume reopens the sessions.
                Assert.Equal(200, Sdk.Call(cb => NZApplication.Resume(cb)).code);	// the sessions open again
            }
        }

        [Fact]
        public void GameServerRequestWaitsForTheReconnectAsLongAsItsTimeout()
        {
            Sdk.Login();
            GalraLin.Internal.NZLifecycleListener.Notify(GalraLin.Internal.NZLifecycleEvent.Disable);	// closes the sessions, the game server's too
            NZResult answer = null;
            // The request's 30-second timeout outlasts the 5.5-second pause below. The request is
            // still waiting when the sessions come back, and it is then answered with 200.
            NZGameServer.Request("myhome_game://v1/session/loginExtra", null, new Dictionary<string, object>(), 30000, (r, c) => answer = r);
            Thread.Sleep(5500);

            GalraLin.Internal.NZLifecycleListener.Notify(GalraLin.Internal.NZLifecycleEvent.Enable);
            Assert.Equal(200, Sdk.Call(cb => NZApplication.Resume(cb)).code);	// the sessions open again
            Sdk.Pump(() => answer != null);
            Assert.Equal(200, answer.code);
        }

        [Fact]
        public void GameServerRequestStopsWaitingForTheReplyAfterItsTimeout()
        {
            // Raises the server's session timeout to 60 s, so the request's own 1000 ms timeout is
            // what ends the wait with 2001.
            Sdk.Server.SessionTimeoutMs = 60 * 1000;
            try
            {
                Sdk.Login();
                // the server answers no profile image request without its fields
                var (result, content) = Sdk.Call<(NZResult, Dictionary<string, object>)>(cb => NZGameServer.Request("myhome_game://v1/profile/image/set",
                    null, new Dictionary<string, object>(), 1000, (r, c) => cb((r, c))));
                Assert.Equal(2001, result.code);
            }
            finally
            {
                // Restores the 10-second session timeout and checks that the sessions still
                // resume.
                Sdk.Server.SessionTimeoutMs = 10 * 1000;
                Assert.Equal(200, Sdk.Call(cb => NZApplication.Resume(cb)).code);
            }
        }

        [Fact]
        public void GameServerRequestWhileSignedOutIsAnsweredAsNotAuthorized()
        {
            Sdk.Login();
            Assert.Equal(200, Sdk.Call(cb => NZAuth.Logout(cb)).code);

            var (result, content) = Sdk.Call<(NZResult, Dictionary<string, object>)>(cb => NZGameServer.Request("myhome_game://v1/session/loginExtra",
                null, new Dictionary<string, object>(), 5000, (r, c) => cb((r, c))));
            // While signed out, a game server request answers NotAuthorized.
            Assert.Equal(NZResult.NZResultCode.NotAuthorized, result.code);
        }

        [Fact]
        public void DeviceLoginRefusedByTheServerLeavesTheUserSignedOut()
        {
            // Logout runs only when signed in, so the device login below starts from a signed-out
            // state.
            if (NZAuth.isAuthorized)
                Assert.Equal(200, Sdk.Call(cb => NZAuth.Logout(cb)).code);
            NZApplication.SetConfiguration(new Dictionary<string, object> { { "appSecret", "wrong" } });
            try
            {
                Assert.Equal(NZResult.NZResultCode.IdpAuthFailure, Sdk.Call(cb => NZAuth.Login(NZAccount.NZIdpCode.Device, cb)).code);
                Assert.False(NZAuth.isAuthorized);
            }
            finally
            {
                // Puts back the secret that the server accepts.
                NZApplication.SetConfiguration(new Dictionary<string, object> { { "appSecret", "test-secret" } });
            }
        }
    }
}
