using System;
using System.IO;
using System.Linq;
using Platform;
using Xunit;
using ZenteDex.Network;
using ZenteDex.Start;

namespace ZenteDex.Tests
{
	public class ValrinorLoginTests
	{
		// the stand-in as its program starts it (the app of the game's shared settings), on a free port; it lives as long as
		// the test process: the SDK's connections to it outlive a test, and a server going away would send the game
		// reconnecting in the middle of later tests
		static readonly PlatformServer Server = Platform.Program.Start(0);

		[Fact]
		public void GuestLogin_SignsInOnThePlatformAndLogsIntoTheGameServerThroughTheSdk()
		{
			LogIn("OnButton_LoginGuest");
		}

		[Fact]
		public void KakaoLogin_SignsInOnThePlatformAndLogsIntoTheGameServerThroughTheSdk()
		{
			LogIn("OnButton_LoginKakao");
		}

		// The game started with the start's setting naming the stand-in: the platform start reaches it, the login button
		// signs in there, and the game logs into its server as that player.
		static void LogIn(string button)
		{
			File.Delete("valrinor.conf");	// the SDK's saved sign-in (in the working directory) from an earlier run
			Server.Received.Clear();
			Environment.SetEnvironmentVariable("ZENTEDEX_PLATFORM_URL", Server.Url);
			Player player = GameHost.ToLoginWindow();
			ZenteDex.Start.Platform.Configure();	// what the start does as it boots, for a game that an earlier test booted

			player.Execute("click RsUIWindowLoginMain OnButton_LoginToServer");
			Assert.Contains(Server.Received, r => r.Key == "http:/v2/app");

			Player.Click("RsUIWindowLoginMain", button);
			Assert.True(GameHost.PumpUntil(() => GameHost.Status == eRsGameStatus.Playing, 6000));
			Assert.Equal(eRsNetworkKind.Valrinor, RsNetwork.Get.Kind);
			string deviceId = (string)Server.Received.Last(r => r.Key == "auth://v2/auth/loginValrinorDevice3").Value["deviceId"];
			Assert.Equal(Server.PlayerIdOf(deviceId), RsNetwork.Get.UserID);	// the game plays as the platform's player
			// in the room as the game server's new player: level 1, no gold, cash or hearts, the player's name over the character
			string screen = player.Execute("show");
			Assert.Equal("RsUIWindowRoomTop: \"1\" \"0\" \"0\" \"0\"", GameHost.Line(screen, "RsUIWindowRoomTop:"));
			Assert.Equal("RsUIWindowBalloonDialog: \"" + RsNetwork.Get.UserID + "\"", GameHost.Line(screen, "RsUIWindowBalloonDialog:"));

			// sign out of the platform (the game's logout), back to the login window
			RsPlatformMgr.Get.DoLogout(false);
			Assert.True(GameHost.PumpUntil(() => GameHost.Status == eRsGameStatus.Login));
			Environment.SetEnvironmentVariable("ZENTEDEX_PLATFORM_URL", null);
			File.Delete("valrinor.conf");
			GameHost.ToLoginWindow();
		}
	}
}
