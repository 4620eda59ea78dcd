using System;
using System.Linq;
using Xunit;
using ZenteDex.GameContext;
using ZenteDex.Network;
using ZenteDex.Start;

using static ZenteDex.Tests.GameHost;

namespace ZenteDex.Tests
{
	/// <summary>The login and account creation windows, the friend-add window's tabs, the friend's home and the guest book's write window, run through their prefabs' controls by the player's typed lines.</summary>
	public class SocialWindowsTests : IClassFixture<GameHost>
	{
		readonly GameHost m_Host;

		public SocialWindowsTests(GameHost host)
		{
			m_Host = host;
			Back();
		}

		[Fact]
		public void LoginAndAccountCreation_RunFromTheirControls_AndTheChosenBodyColourIsKept()
		{
			Player player = ToLoginWindow();
			string userId = "user" + Guid.NewGuid().ToString("N").Substring(0, 8);
			player.Execute("type RsUIWindowLoginMain InputName " + userId);
			// a control of the window's prefab took the click (a handler run by its name alone is reported "Window.Handler")
			Assert.Contains("clicked RsUIWindowLoginMain OnButton_LoginToLocal\n", player.Execute("click RsUIWindowLoginMain OnButton_LoginToLocal"));
			string screen = player.Execute("click RsUIWindowAccountCreate OnClickItemPartBodyColor");
			Assert.StartsWith("clicked RsUIWindowAccountCreate OnClickItemPartBodyColor\n", screen);
			// the shipped data's two body colours, the first one worn
			Assert.Equal("RsUILayoutCharPartSlot#1: (on)", Line(screen, "RsUILayoutCharPartSlot#1:"));
			Assert.Equal("RsUILayoutCharPartSlot#2: (off)", Line(screen, "RsUILayoutCharPartSlot#2:"));
			Assert.Equal("", Line(screen, "RsUILayoutCharPartSlot#3:"));
			Assert.Equal("RsUILayoutCharPartSlot#2: (on)", Line(player.Execute("click RsUIWindowAccountCreate RsUILayoutCharPartSlot#2"), "RsUILayoutCharPartSlot#2:"));
			player.Execute("type RsUIWindowAccountCreate InputNickName Nick" + userId.Substring(4));
			player.Execute("click RsUIWindowAccountCreate OnClickCreateComplete");
			player.Execute("click RsUIWindowLoginBonusWeekly CloseWindow");
			Assert.Equal(eRsGameStatus.Playing, Status);
			Assert.Equal(10042, Server(userId).Char.BodyColorDataID);
		}

		[Fact]
		public void FriendAdd_OpensOnItsSocialTab_ItsSearchTabShowsTheSearch()
		{
			m_Host.Do("click RsUIWindowMainMenu Friend");
			Assert.DoesNotContain("m_SearchInput:", m_Host.Do("click RsUIWindowFriend FriendAdd"));
			Assert.Contains("\n  m_SearchInput:", m_Host.Do("click RsUIWindowFriendAdd SeachFriend"));
			m_Host.Do("click RsUIWindowFriendAdd Close");
			// shown again, it opens on the social tab whichever tab it was left on
			Assert.DoesNotContain("m_SearchInput:", m_Host.Do("click RsUIWindowFriend FriendAdd"));
		}

		// a new user finds the host by the friends search and opens its profile
		GameHost NewUserAtTheHostsProfile()
		{
			GameHost me = new GameHost();
			me.Do("click RsUIWindowMainMenu Friend");
			me.Do("click RsUIWindowFriend FriendAdd");
			me.Do("click RsUIWindowFriendAdd SeachFriend");
			me.Do("type RsUIWindowFriendAdd m_SearchInput " + m_Host.NickName);
			me.Do("click RsUIWindowFriendAdd Search");
			me.Do("click RsUIWindowFriendAdd RsUILayoutFriendAddSlot#1/Profile");
			return me;
		}

		[Fact]
		public void FollowFromTheFriendsHome_FollowsThatFriend()
		{
			GameHost me = NewUserAtTheHostsProfile();
			Assert.Contains("RsUIWindowFriendRoomTop:", me.Do("click RsUIWindowPopupFriendProfile Visit"));
			Assert.DoesNotContain(m_Host.UserID, Server(me.UserID).Friend.FriendIDList);
			Assert.Contains("Friend_Follow_Success", me.Do("click RsUIWindowFriendRoomTop FriendAdd"));
			Assert.Contains(m_Host.UserID, Server(me.UserID).Friend.FriendIDList);
			me.Do("click RsUIWindowFriendRoomTop MyRoom");
		}

		[Fact]
		public void FriendProfileVisitors_ASecondPageAfterAFullOne_LeavesNoPagingSlotAmongTheVisitors()
		{
			// the visit history's pages as the game server hands them to the friend's profile: a full page of 50, then a last one
			System.Collections.Generic.List<UserVisitHistoryEx> page(int from, int n) =>
				Enumerable.Range(from, n).Select(i => new UserVisitHistoryEx { playerId = "visitor" + i, nickname = "Visitor" + i, visitTime = 1000 - i }).ToList();
			GameHost me = NewUserAtTheHostsProfile();
			RsUIMode.WindowFriendProfile.SetVisitFriendLayoutView(page(0, 50));
			Assert.Contains("RsUILayoutPagingSlot#1", me.Do("show"));
			RsUIMode.WindowFriendProfile.SetVisitFriendLayoutView(page(50, 1));
			Assert.DoesNotContain("RsUILayoutPagingSlot", me.Do("show"));
			me.Do("click RsUIWindowPopupFriendProfile Close");
		}

		[Fact]
		public void GuestBookWrite_CountsTheCharactersLeftAsTheTextIsTyped()
		{
			m_Host.Do("click RsUIWindowMainMenu GuestBook");
			int max = RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX;
			Assert.Equal("RsUIWindowGuestBookWrite: \"Title_Guestbook_Me\" \"" + max + "\"", Line(m_Host.Do("click RsUIWindowGuestBookMain Write"), "RsUIWindowGuestBookWrite:"));
			Assert.Equal("RsUIWindowGuestBookWrite: \"Title_Guestbook_Me\" \"" + (max - 12) + "\"", Line(m_Host.Do("type RsUIWindowGuestBookWrite Input_Message Hello guests"), "RsUIWindowGuestBookWrite:"));
			m_Host.Do("click RsUIWindowGuestBookWrite Close");
		}
	}
}
