using System;
using System.Diagnostics;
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
		internal static readonly PlatformServer Server = Platform.Program.Start(0);

		[Fact]
		public void GuestLogin_SignsInOnThePlatformAndPlaysInTheRoomAsTheGameServersPlayer()
		{
			LogIn("OnButton_LoginGuest");
			LogOut();
		}

		[Fact]
		public void KakaoLogin_SignsInOnThePlatformAndPlaysInTheRoomAsTheGameServersPlayer()
		{
			LogIn("OnButton_LoginKakao");
			LogOut();
		}

		[Fact]
		public void AccountLink_LinksTheGuestToKakaoOnThePlatform()
		{
			Player player = LogIn("OnButton_LoginGuest");
			player.Execute("click RsUIWindowMainMenu Setting");
			string screen = player.Execute("click RsUIWindowGameOption LogOut");	// a guest's logout offers the link
			Assert.Equal("RsUIMessageBox: \"Guestuser_Kakao_Connect_Success\"", GameHost.Line(screen, "RsUIMessageBox:"));
			Assert.Equal(RsNetwork.Get.UserID, (string)Server.Received.Last(r => r.Key == "auth://v2/zat/connect").Value["playerId"]);
			LogOut();
		}

		[Fact]
		public void GuestBook_WritesOnTheGameServerAndReadsItBack()
		{
			Player player = LogIn("OnButton_LoginGuest");
			player.Execute("click RsUIWindowMainMenu GuestBook");
			player.Execute("click RsUIWindowGuestBookMain Write");
			player.Execute("type RsUIWindowGuestBookWrite Input_Message Hello guests");
			player.Execute("click RsUIWindowGuestBookWrite Write");
			player.Execute("click RsUIMessageBox m_Type2_Button_Ok");
			string screen = player.Execute("click RsUIWindowGuestBookMain Refresh");	// the guest book read again from the server
			Assert.StartsWith("RsUILayoutGuestBookSlot#1: \"" + RsNetwork.Get.UserID + "\" \"1\" \"Hello guests\"", GameHost.Line(screen, "RsUILayoutGuestBookSlot#1:"));
			Assert.Equal(RsNetwork.Get.UserID, (string)Server.Received.Last(r => r.Key == "game:myhome_social://v1/guestbook/getGuestBooks").Value["hostId"]);
			LogOut();
		}

		[Fact]
		public void VisitorHistory_ListsTheVisitsTheGameServerHolds()
		{
			Player player = LogIn("OnButton_LoginGuest");
			Server.Visit("visitor", RsNetwork.Get.UserID);	// another player's visit, as the game server records it
			player.Execute("click RsUIWindowRoomTop Profile");
			string screen = player.Execute("click RsUIWindowPopupProfile Visitors");
			Assert.Contains("RsUILayoutProfileVisitSlot#1", screen);
			Assert.Equal(RsNetwork.Get.UserID, (string)Server.Received.Last(r => r.Key == "game:myhome_game://v1/social/visit/historys/get").Value["playerId"]);
			LogOut();
		}

		[Fact]
		public void UserArticle_IsWrittenAndFoundByItsHashtag()
		{
			Player player = LogIn("OnButton_LoginGuest");
			string text = "Hello #tag" + Guid.NewGuid().ToString("N").Substring(0, 6);
			player.Execute("click RsUIWindowMainMenu Timeline");
			player.Execute("click RsUIWindowTimelineMain Write");
			player.Execute("type RsUIWindowTimelineWrite InputContent " + text);
			player.Execute("click RsUIWindowTimelineWrite Write");
			string screen = player.Execute("click RsUIWindowTimelineMain HashTags");	// the hashtags written lately, newest first
			Assert.Contains("\"" + text.Substring(6) + "\"", GameHost.Line(screen, "TimeLine_HashTag_Item(Clone):"));
			screen = player.Execute("click RsUIWindowTimelineHashTagList RsUIListViewHashtag#1");
			Assert.Contains("\"" + text + "\"", GameHost.Line(screen.Substring(screen.IndexOf("RsUIWindowTimelineHashTagResult:")), "RsUILayoutTimelineArticleSlot#1:"));
			LogOut();
		}

		[Fact]
		public void ActivityNotices_OfTheTimelineAndTheGuestBookAreAskedOfTheGameServer()
		{
			Player player = LogIn("OnButton_LoginGuest");
			player.Execute("click RsUIWindowMainMenu Timeline");
			Assert.Contains("RsUIWindowTimelineActivity:", player.Execute("click RsUIWindowTimelineMain Activity"));
			player.Execute("click RsUIWindowMainMenu GuestBook");
			Assert.Contains("RsUIWindowGuestBookActivity:", player.Execute("click RsUIWindowGuestBookMain Activity"));
			Assert.Contains(Server.Received, r => r.Key == "game:myhome_social://v1/timeline/getPlayerNotices");
			Assert.Contains(Server.Received, r => r.Key == "game:myhome_social://v1/guestbook/getGuestBookPlayerNotices");
			LogOut();
		}

		[Fact]
		public void KakaoInvite_PromotionIsAskedOfTheGameServerWithTheFriendList()
		{
			Player player = LogIn("OnButton_LoginKakao");
			Assert.Contains("RsUIWindowFriend:", player.Execute("click RsUIWindowMainMenu Friend"));
			Assert.Contains("RsUIWindowFriendAdd:", player.Execute("click RsUIWindowFriend FriendAdd"));
			Assert.Contains(Server.Received, r => r.Key == "game:myhome_game://v1/promotion/getInviteFriendPromotion");
			LogOut();
		}

		[Fact]
		public void Start_SignsInAgainFromTheSavedSignInBeforeItsFirstLine_AndADeviceKeyIsAnotherPlayer()
		{
			string dir = Path.Combine(Path.GetTempPath(), "zentedex-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Assert.Contains("[status Playing]", Start(dir, null, "click RsUIWindowLoginMain OnButton_LoginToServer", "click RsUIWindowLoginMain OnButton_LoginGuest"));
			string device = (string)Server.Received.Last(r => r.Key == "auth://v2/auth/loginValrinorDevice3").Value["deviceId"];
			// the next start signs in from valrinor.conf: its first line finds the room
			Assert.Contains("RsUIWindowTimelineMain:", Start(dir, null, "click RsUIWindowMainMenu Timeline"));
			Start(dir, "second-device", "click RsUIWindowLoginMain OnButton_LoginToServer", "click RsUIWindowLoginMain OnButton_LoginKakao");
			Assert.Equal("second-device", (string)Server.Received.Last(r => r.Key == "auth://v2/auth/loginValrinorDevice3").Value["deviceId"]);
			Assert.NotEqual(Server.PlayerIdOf(device), Server.PlayerIdOf("second-device"));
		}

		// the start as a user runs it, in that working directory, pointed at the stand-in; returns what it printed
		static string Start(string dir, string deviceKey, params string[] lines)
		{
			ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "ZenteDex.Start.dll"))
			{
				WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			};
			info.Environment["ZENTEDEX_PLATFORM_URL"] = Server.Url;
			info.Environment["ZENTEDEX_RESOURCES_PATH"] = Path.Combine(AppContext.BaseDirectory, "001_ZenteDex", "Resources");
			info.Environment["ZENTEDEX_DATA_PATH"] = Path.Combine(dir, "data");
			info.Environment.Remove("ZENTEDEX_DEVICE_KEY");
			if (deviceKey != null)
				info.Environment["ZENTEDEX_DEVICE_KEY"] = deviceKey;
			using (Process start = Process.Start(info))
			{
				start.BeginErrorReadLine();	// the game's log
				start.StandardInput.Write(string.Join("\n", lines) + "\nquit\n");
				string output = start.StandardOutput.ReadToEnd();
				start.WaitForExit();
				return output;
			}
		}

		// The game started with the start's setting naming the stand-in: the platform start reaches it, the login button
		// signs in there, the game logs into its server as that player and plays in the room.
		internal static Player LogIn(string button)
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
			return player;
		}

		// sign out of the platform (the game's logout), back to the login window
		internal static void LogOut()
		{
			GameHost.Back();
			RsPlatformMgr.Get.DoLogout(false);
			Assert.True(GameHost.PumpUntil(() => GameHost.Status == eRsGameStatus.Login));
			Environment.SetEnvironmentVariable("ZENTEDEX_PLATFORM_URL", null);
			File.Delete("valrinor.conf");
			GameHost.ToLoginWindow();
		}
	}
}
