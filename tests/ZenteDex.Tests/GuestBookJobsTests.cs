using System;
using System.Linq;
using Xunit;
using ZenteDex.Network;
using ZenteDex.Start;

using static ZenteDex.Tests.GameHost;
using static ZenteDex.Tests.ValrinorLoginTests;

namespace ZenteDex.Tests
{
	/// <summary>The guest book and visits on the platform route, by typed lines: the game plays one player; the other is a player the
	/// game-server stand-in makes when first asked for (its nickname its id).</summary>
	public class GuestBookJobsTests
	{
		static string NewPlayer()
		{
			return "player" + Guid.NewGuid().ToString("N").Substring(0, 6);
		}

		// another player's profile popup, as a list's profile control opens it
		static string OpenProfile(string playerId)
		{
			return Run(RsRequest._GetUserProfile(playerId, playerId));
		}

		// the guest book's slot that shows the text ("RsUILayoutGuestBookSlot#<n>"; null if none)
		static string Slot(string screen, string text)
		{
			string line = screen.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("RsUILayoutGuestBookSlot#") && l.Contains("\"" + text + "\""));
			return line?.Substring(0, line.IndexOf(':'));
		}

		[Fact]
		public void FriendsGuestBook_IsOpenedInTheVisitedHome_AndTheGuestWritesInIt()
		{
			Player player = LogIn("OnButton_LoginGuest");
			OpenProfile(NewPlayer());
			Assert.Contains("RsUIWindowFriendRoomTop:", player.Execute("click RsUIWindowPopupFriendProfile Visit"));
			Assert.Contains("  Button_Write_Friend:", player.Execute("click RsUIWindowFriendRoomTop GuestBook"));	// the host's book: the guest's write
			player.Execute("click RsUIWindowGuestBookMain Button_Write_Friend");
			player.Execute("type RsUIWindowGuestBookFriendWrite Input_Message Hello host");
			player.Execute("click RsUIWindowGuestBookFriendWrite Button_Send");
			player.Execute("click RsUIMessageBox m_Type2_Button_Ok");
			string screen = player.Execute("click RsUIWindowGuestBookMain Refresh");	// the host's book read again from the server
			Assert.StartsWith("RsUILayoutGuestBookSlot#1: \"" + RsNetwork.Get.UserID + "\" \"1\" \"Hello host\"", Line(screen, "RsUILayoutGuestBookSlot#1:"));
			Assert.Contains("RsUIWindowFriendRoomTop:", player.Execute("click RsUIWindowGuestBookMain Close"));	// back in the host's home
			LogOut();
		}

		[Fact]
		public void GuestBookEntry_TheHostRepliesToIt_ThenDeletesTheReplyAndTheEntryThroughTheirSettings()
		{
			Player player = LogIn("OnButton_LoginGuest");
			string text = "Hello " + Guid.NewGuid().ToString("N").Substring(0, 6);
			Assert.DoesNotContain("Button_Write_Friend:", player.Execute("click RsUIWindowMainMenu GuestBook"));	// one's own book
			player.Execute("click RsUIWindowGuestBookMain Write");
			player.Execute("type RsUIWindowGuestBookWrite Input_Message " + text);
			player.Execute("click RsUIWindowGuestBookWrite Write");
			string slot = Slot(player.Execute("click RsUIMessageBox m_Type2_Button_Ok"), text);

			player.Execute("click RsUIWindowGuestBookMain " + slot + "/Btn_Reply_Top");
			player.Execute("type RsUIWindowGuestBookWrite Input_Message Thanks");
			player.Execute("click RsUIWindowGuestBookWrite Write");
			player.Execute("click RsUIMessageBox m_Type2_Button_Ok");
			string screen = player.Execute("click RsUIWindowGuestBookMain Refresh");	// read again from the server
			slot = Slot(screen, text);
			Assert.Contains("\"Thanks\"", Line(screen, slot + ":"));

			player.Execute("click RsUIWindowGuestBookMain " + slot + "/Btn_Setting_Bottom");	// the reply's settings
			Assert.Contains("\"Guestbook_Delete_Reply_Ask\"", Line(player.Execute("click RsUIWindowGuestBookSetting Button_Delete"), "RsUIMessageBox:"));
			Assert.DoesNotContain("\"Thanks\"", Line(player.Execute("click RsUIMessageBox m_Type2_Button_Ok"), slot + ":"));
			slot = Slot(player.Execute("click RsUIWindowGuestBookMain Refresh"), text);
			player.Execute("click RsUIWindowGuestBookMain " + slot + "/Btn_Setting_Top");	// the entry's settings
			player.Execute("click RsUIWindowGuestBookSetting Button_Delete");
			Assert.Contains("\"Guestbook_Delete_Confirm\"", Line(player.Execute("click RsUIMessageBox m_Type2_Button_Ok"), "RsUIMessageBox:"));
			player.Execute("click RsUIMessageBox m_Type2_Button_Ok");
			Assert.Null(Slot(player.Execute("click RsUIWindowGuestBookMain Refresh"), text));
			LogOut();
		}

		[Fact]
		public void Visit_IsKeptByTheGameServer_AsTheHostsVisitOfTheDay()
		{
			Player player = LogIn("OnButton_LoginGuest");
			string host = NewPlayer();
			Assert.StartsWith("RsUIWindowPopupFriendProfile: \"" + host + "\" \"1\" \"0\" \"0\" \"0\"", Line(OpenProfile(host), "RsUIWindowPopupFriendProfile:"));
			player.Execute("click RsUIWindowPopupFriendProfile Visit");
			player.Execute("click RsUIWindowFriendRoomTop MyRoom");
			Assert.StartsWith("RsUIWindowPopupFriendProfile: \"" + host + "\" \"1\" \"0\" \"0\" \"1\"", Line(OpenProfile(host), "RsUIWindowPopupFriendProfile:"));
			Assert.Contains("RsUILayoutProfileVisitSlot#1", player.Execute("click RsUIWindowPopupFriendProfile Visitors"));	// the host's visitors: the guest
			LogOut();
		}
	}
}
