using System.Linq;
using System.Collections.Generic;
using Platform;
using Xunit;
using ZenteDex.Network;
using ZenteDex.Start;

namespace ZenteDex.Tests
{
	public class ValrinorLoginTests
	{
		[Fact]
		public void KakaoLogin_StartsThePlatformAndLogsIntoTheGameServerThroughTheSdk()
		{
			// the server lives as long as the test process: the SDK's connections to it outlive this test, and a server
			// going away would send the game reconnecting in the middle of later tests
			PlatformServer server = new PlatformServer("test-app", "test-secret");
			{
				// the platform settings (read once by the SDK, so given here in full) pointing at the stand-in
				var configuration = new Dictionary<string, object>(server.Configuration)
				{
					{ "appId", "test-app" }, { "appSecret", "test-secret" }, { "appVersion", "1.0.0" }, { "market", "GooglePlay" },
					{ "serverType", "alpha" }, { "serverZone", "kr" }, { "useGameFramework", true },
				};
				GalraLin.SDK.NZApplication.SetConfiguration(configuration);
				Player player = GameHost.ToLoginWindow();

				player.Execute("click RsUIWindowLoginMain OnButton_LoginToServer");
				Assert.Contains(server.Received, r => r.Key == "http:/v2/app");

				// the Kakao login signs in on the platform, then the game logs into its server as that player
				Player.Click("RsUIWindowLoginMain", "OnButton_LoginKakao");
				Assert.True(GameHost.PumpUntil(() => server.Received.Any(r => r.Key == "game:myhome_game://v1/session/login2")));
				Assert.Equal(eRsNetworkKind.Valrinor, RsNetwork.Get.Kind);
				Assert.Contains(server.Received, r => r.Key == "auth://v2/auth/loginValrinorDevice3");
				Assert.False(string.IsNullOrEmpty(RsNetwork.Get.UserID));

				// the game server stand-in only echoes: sign out of the platform (the game's logout), back to the login window
				RsPlatformMgr.Get.DoLogout(false);
				Assert.True(GameHost.PumpUntil(() => GameHost.Status == eRsGameStatus.Login));
				GameHost.ToLoginWindow();
			}
		}
	}
}
