/*
 * Drives the friend, visit and timeline features through typed lines and checks the results in the
 * local server's store via Server and EditServer. The Users fixture makes two local users, the
 * friend first (who plants a crop and places a dish), then me, and both are shared by every test
 * here. So follows, blocks, favourites and articles carry over from one test to the next, and the
 * tests read a value first and assert on its change. The constructor runs Back before each test so
 * it starts in my own room. Search, Slot and Ok build the clicks, Follow builds on them, and
 * OpenFriendProfile on Follow.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

using static ZenteDex.Tests.GameHost;

namespace ZenteDex.Tests
{
	/// <summary>Friends, visits and the timeline of a local user (Client kind), run by the player's typed lines from the room; a second local user signed up first is the friend.</summary>
	public class SocialJobsTests : IClassFixture<SocialJobsTests.Users>
	{
		/// <summary>
		/// Built once for the whole class: the friend's crop and dish must already be in place
		/// before any visit test runs, and the friend is made first so that Me is the user signed
		/// in when the constructor ends.
		/// </summary>
		public sealed class Users
		{
			public readonly GameHost Friend, Me;
			public Users()
			{
				Friend = new GameHost();
				// the friend plants a crop on the plot of their field: a growing crop holds a heart for visitors
				Friend.Do("touch Item_2001");
				Friend.Do("drag RsUIWindowFarmingBottomList RsUILayoutFarmingSlot#1 Item_2001");
				// and places a dish (item 2301, 2 servings) from the edit mode's inventory
				Cheat("item.2301.1");
				// Each line is a separate typed action run in order: edit mode is entered with a
				// hold, the slot's item is used from the inventory, confirmed, then edit mode is
				// closed so the dish is saved to the field.
				foreach (string line in new[] { "touch Item_2111 hold", "click RsUIWindowObjectCircleUI CancelButton", "click RsUIWindowRoomBottomEdit RsUILayoutInventorySlot#1",
					"click RsUIWindowItemInfo Use", "click RsUIWindowObjectCircleUI ComfirmButton", "click RsUIWindowRoomBottomEdit EditComplete" })
					Friend.Do(line);
				Me = new GameHost();
			}
		}

		readonly Users u;
		public SocialJobsTests(Users users)
		{
			u = users;
			// Runs before every test because xUnit makes a new instance per test, so a box or a
			// friend's home left open by one test never carries into the next.
			Back();
		}

		static CDProfile My { get { return RsGlobalUserMgr.Get.MyData.Profile; } }

		string Do(string line) { return u.Me.Do(line); }

		// the room again, in my own home, no message box left open
		void Back()
		{
			RsUIWindow box;
			// Loops because a box's close can uncover another one; the loop ends only when no
			// RsUIMessageBox window is found.
			while ((box = ZenteDex.Start.Player.FindWindow("RsUIMessageBox")) != null)
				((RsUIMessageBox)box).CloseMsgBox();
			if (ObjectManager.instance.isFriendHome)
				Do("click RsUIWindowFriendRoomTop MyRoom");
			// the day's heart and food records are cleared once their period (RsDBFriend.ToDay) falls on an earlier day by the
			// clock: in the local server's store the period starts a day off, so they are kept while the tests play
			EditServer(u.Me.UserID, me => me.Friend.ToDay = System.DateTime.Now.AddDays(1));
			// Re-entering room mode after the server edit puts the screen in a known state, and
			// "show" refreshes it without clicking anything.
			RsUIMode.Init(eRsUIMode.Room);
			RsUIMode.Begin(eRsUIMode.Room);
			Do("show");
		}

		// the message box shown last answered with its Ok button
		string Ok()
		{
			string screen = Do("click RsUIMessageBox m_Type2_Button_Ok");
			// Two-button boxes have m_Type2_Button_Ok and one-button boxes have m_Type1_Button_Ok,
			// so the second control is tried only when the first is reported missing; the screen
			// after the click is returned either way.
			return screen.StartsWith("RsUIMessageBox has no control") ? Do("click RsUIMessageBox m_Type1_Button_Ok") : screen;
		}

		// the slot of a list that shows a text ("<SlotType>#<n>")
		static string Slot(string screen, string slotType, string text)
		{
			// Lines are trimmed because the screen indents them, and the text is matched with its
			// quotes so "Nick" does not match a slot that shows "Nick2".
			string line = screen.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(slotType + "#") && l.Contains("\"" + text + "\""));
			// Fails the test with a clear assert when no slot shows the text, before Substring
			// gets a null line.
			Assert.NotNull(line);
			// A line such as RsUILayoutFriendSlot#2: "Nick" … gives "RsUILayoutFriendSlot#2", the
			// control name that a click line expects.
			return line.Substring(0, line.IndexOf(':'));
		}

		// the friend window's search: its search tab, the friend's nickname typed and searched
		string Search(string text)
		{
			Do("click RsUIWindowMainMenu Friend");
			Do("click RsUIWindowFriend FriendAdd");
			Do("click RsUIWindowFriendAdd SeachFriend");
			Do("type RsUIWindowFriendAdd m_SearchInput " + text);
			return Do("click RsUIWindowFriendAdd Search");
		}

		// following set as wanted: the search result's slot follows or unfollows
		void Follow(bool follow)
		{
			// The search slot's click toggles following, so it is clicked only when the server's
			// state differs from the one wanted; calling Follow(true) twice leaves one follow.
			if (Server(u.Me.UserID).Friend.IsFollowFriend(u.Friend.UserID) != follow)
			{
				Do("click RsUIWindowFriendAdd " + Slot(Search(u.Friend.NickName), "RsUILayoutFriendAddSlot", u.Friend.NickName));
				Ok();
			}
			// Checked on the server afterwards, so a click that failed is caught here rather than
			// in the calling test.
			Assert.Equal(follow, Server(u.Me.UserID).Friend.IsFollowFriend(u.Friend.UserID));
			Back();
		}

		// the followed friend's profile popup, from the friend list's slot
		string OpenFriendProfile()
		{
			Follow(true);
			// The friend list's slot is looked up by nickname, not by position, since other users
			// followed in earlier tests may be listed too.
			return Do("click RsUIWindowFriend " + Slot(Do("click RsUIWindowMainMenu Friend"), "RsUILayoutFriendSlot", u.Friend.NickName));
		}

		// a line typed into the cheat console from the room's console button
		string Console(string command)
		{
			Do("click RsUIWindowMainMenu Cheat");
			Do("type RsUIWindowCheatConsole m_Input " + command);
			return Do("click RsUIWindowCheatConsole Send");
		}

		static System.Collections.Generic.Dictionary<string, RsDBGameFeedArticle> ServerArticles(string userId)
		{
			System.Collections.Generic.Dictionary<string, RsDBGameFeedArticle> articles;
			// A user with no articles has no entry in ArticleDict, and then an empty dictionary is
			// returned so Count reads 0 instead of throwing.
			return RsGlobalLocalDBMgr.Get.LoadTimeline().ArticleDict.TryGetValue(userId, out articles) ? articles : new System.Collections.Generic.Dictionary<string, RsDBGameFeedArticle>();
		}

		// a level-up (typed in the console), its result window's share button, the text typed (none: null), the write window's button
		string ShareLevelUp(string text = "Level up")
		{
			Console("ulv.1.5");
			Console("uexp.10");
			// The console lines before this one bring up the level-up result window whose Share
			// button opens the timeline write window.
			Do("click RsUIWindowLevelUpResult Share");
			if (text != null)
				Do("type RsUIWindowTimelineWrite InputContent " + text);
			// Returns the screen after Write, so a caller can check that the write window has
			// closed.
			return Do("click RsUIWindowTimelineWrite Write");
		}

		// my newest article as the timeline's first slot shows it (one is shared first if there is none)
		string Timeline()
		{
			// Checked against the server store so the timeline has at least one slot of mine to
			// return.
			if (ServerArticles(u.Me.UserID).Count == 0)
			{
				ShareLevelUp();
				// Back is needed because the share leaves the write flow's screen, and the main
				// menu's Timeline button is clicked from the room.
				Back();
			}
			// Line gives the one screen line that starts with the prefix, here the newest
			// article's slot.
			return Line(Do("click RsUIWindowMainMenu Timeline"), "RsUILayoutTimelineArticleSlot#1:");
		}

		[Fact]
		public void SearchFriend_RefusesAShortQuery_FindsByNickname_AndTheSlotFollows()
		{
			// Unfollowing first makes the slot click below a follow, and the follower count is
			// read after it so the +1 is measured from a known state.
			Follow(false);
			int followers = Server(u.Friend.UserID).Profile.Followers;
			// A one-letter query is refused with a message box before any search is run.
			Assert.Contains("\"Friend_Search_Failed_Short\"", Line(Search("N"), "RsUIMessageBox:"));
			Ok();
			// The friend-add window stays open behind the box, so the next query is typed into it
			// directly.
			Do("type RsUIWindowFriendAdd m_SearchInput Nobody");
			Assert.Contains("\"Dsc_search_none\"", Line(Do("click RsUIWindowFriendAdd Search"), "RsUIWindowFriendAdd:"));	// the no-result widget

			Do("type RsUIWindowFriendAdd m_SearchInput " + u.Friend.NickName);
			string screen = Do("click RsUIWindowFriendAdd Search");
			Assert.DoesNotContain("Dsc_search_none", Line(screen, "RsUIWindowFriendAdd:"));
			string slot = Slot(screen, "RsUILayoutFriendAddSlot", u.Friend.NickName);
			Assert.Contains("\"Friend_Follow_Success\"", Line(Do("click RsUIWindowFriendAdd " + slot), "RsUIMessageBox:"));
			Assert.True(Server(u.Me.UserID).Friend.IsFollowFriend(u.Friend.UserID));
			// Followed once, the friend's follower count rises by exactly one, e.g. 4 before and 5
			// after.
			Assert.Equal(followers + 1, Server(u.Friend.UserID).Profile.Followers);
		}

		[Fact]
		public void FriendList_ShowsTheFollowedFriend_ItsSlotOpensTheProfile_FavouriteIsStored()
		{
			string screen = OpenFriendProfile();
			Assert.Contains(screen.Split('\n'), l => l.Trim().StartsWith("RsUILayoutFriendSlot#") && l.Contains("\"" + u.Friend.NickName + "\""));
			// The popup's line starts with the nickname and ends with the follower count read from
			// the server at the same moment.
			Assert.StartsWith("RsUIWindowPopupFriendProfile: \"" + u.Friend.NickName + "\" \"1\" \"" + Server(u.Friend.UserID).Profile.Followers + "\"", Line(screen, "RsUIWindowPopupFriendProfile:"));
			RsDBProfile friend = Server(u.Friend.UserID).Profile;
			Assert.EndsWith(" \"" + friend.TodayMessage + "\" \"" + friend.Gender + "\" \"?\"", Line(screen, "RsUIWindowPopupFriendProfile:"));	// greeting, gender, age (birthday hidden)

			// The favourite flag persists between tests, so the expected value is the negation of
			// whatever it was, checked both on the server and in the popup's client data.
			bool favourite = Server(u.Me.UserID).Friend.IsFavoriteFriend(u.Friend.UserID);
			Do("click RsUIWindowPopupFriendProfile Favorite");
			Ok();
			Assert.Equal(!favourite, Server(u.Me.UserID).Friend.IsFavoriteFriend(u.Friend.UserID));
			Assert.Equal(!favourite, CDPopupFriendProfile.Get.IsFavorite);
		}

		[Fact]
		public void FriendSearchSlot_ItsProfileControlOpensTheUsersProfile()
		{
			// Search leaves my follow state as it is; only the slot's Profile sub-control is
			// clicked, so no follow toggles here.
			string slot = Slot(Search(u.Friend.NickName), "RsUILayoutFriendAddSlot", u.Friend.NickName);
			Assert.StartsWith("RsUIWindowPopupFriendProfile: \"" + u.Friend.NickName + "\"", Line(Do("click RsUIWindowFriendAdd " + slot + "/Profile"), "RsUIWindowPopupFriendProfile:"));
		}

		[Fact]
		public void MarketSearchSlot_ItsProfileControlOpensTheSellersProfile()
		{
			// the friend puts an item 1001 on sale at the market stall
			LogIn(u.Friend.UserID);
			Cheat("item.1001.1");
			foreach (string line in new[] { "touch Item_2502", "click RsUIWindowMarket RsUILayoutMarketSlot#1", "click RsUIWindowMarketSelect TabMaterial",
				"click RsUIWindowMarketSelect RsUILayoutMarketSelectSlot#1", "click RsUIWindowMarketReady Signup" })
				Do(line);
			LogIn(u.Me.UserID);
			Do("touch Item_2502");
			Do("click RsUIWindowMarket TabPurchase");
			Do("type RsUIWindowMarket m_SearchInput Item 1001");
			// The product slot is found by its item's name in the purchase search, and its click
			// opens the sellers' list where the friend's slot is found by nickname.
			string screen = Do("click RsUIWindowMarket " + Slot(Do("click RsUIWindowMarket Search"), "RsUILayoutMarketProductSlot", "Item 1001"));
			string slot = Slot(screen, "RsUILayoutMarketSearchSlot", u.Friend.NickName);
			Assert.StartsWith("RsUIWindowPopupFriendProfile: \"" + u.Friend.NickName + "\"", Line(Do("click RsUIWindowMarketSearch " + slot + "/Profile"), "RsUIWindowPopupFriendProfile:"));
		}

		// a local user logged in from the login window
		void LogIn(string userId)
		{
			// Goes through the login window, so the user's data is loaded as the game loads it at
			// sign-in, not copied from a fixture.
			ToLoginWindow();
			Do("type RsUIWindowLoginMain InputName " + userId);
			Do("click RsUIWindowLoginMain OnButton_LoginToLocal");
		}

		[Fact]
		public void FriendAndBlockLists_AUserWhoHasLeft_IsListedFollowedAndBlockedNoMore()
		{
			// Both users are made for this test alone; making a new GameHost leaves that user
			// signed in, which is why LogIn switches back to me below.
			GameHost leaver = new GameHost();
			GameHost blocked = new GameHost();
			EditServer(u.Me.UserID, me => me.Friend.BlockFriendIDList.Add(blocked.UserID));	// as a block from its profile does
			// With the blocked user the newest one signed in, this Leave and its Ok remove that
			// user; the block list's "0/" at the end checks that a block on a user who has left is
			// dropped.
			Do("click RsUIWindowMainMenu Setting");
			Do("click RsUIWindowGameOption Leave");
			Ok();
			LogIn(u.Me.UserID);
			Follow(true);
			Do("click RsUIWindowFriendAdd " + Slot(Search(leaver.NickName), "RsUILayoutFriendAddSlot", leaver.NickName));
			Ok();
			// Read after both follows, so the expected count after the leaver goes is this minus
			// one, e.g. 3 then 2.
			int following = Server(u.Me.UserID).Profile.Following;
			LogIn(leaver.UserID);
			Do("click RsUIWindowMainMenu Setting");
			Do("click RsUIWindowGameOption Leave");
			Ok();
			LogIn(u.Me.UserID);

			string screen = Do("click RsUIWindowMainMenu Friend");
			// Opening the list must not raise an error box for a followed user who no longer
			// exists.
			Assert.DoesNotContain("RsUIMessageBox:", screen);
			// The friend who stays is still listed, which Slot asserts by finding their slot.
			Slot(screen, "RsUILayoutFriendSlot", u.Friend.NickName);
			Assert.DoesNotContain(leaver.NickName, screen);
			Assert.False(Server(u.Me.UserID).Friend.IsFollowFriend(leaver.UserID));
			Assert.Equal(following - 1, Server(u.Me.UserID).Profile.Following);

			Back();
			Do("click RsUIWindowMainMenu Setting");
			screen = Do("click RsUIWindowGameOption BlockList");
			Assert.DoesNotContain("RsUIMessageBox:", screen);
			Assert.StartsWith("RsUIWindowBlockFriend: \"0/", Line(screen, "RsUIWindowBlockFriend:"));
		}

		[Fact]
		public void Block_ListsTheFriendInTheBlockList_WhoseSlotUnblocks()
		{
			OpenFriendProfile();
			// Blocking asks first; the two Oks answer the question and then close the result box.
			Assert.Contains("\"Friend_Block_Ask\"", Line(Do("click RsUIWindowPopupFriendProfile Block"), "RsUIMessageBox:"));
			Ok();
			Ok();
			Assert.True(Server(u.Me.UserID).Friend.IsBlockFriend(u.Friend.UserID));
			Assert.False(Server(u.Me.UserID).Friend.IsFollowFriend(u.Friend.UserID));
			// A block is stored on both sides: in my block list and, on the friend's side, as a
			// block on them.
			Assert.True(Server(u.Friend.UserID).Friend.IsBlockMeFriend(u.Me.UserID));

			Back();
			Do("click RsUIWindowMainMenu Setting");
			string screen = Do("click RsUIWindowGameOption BlockList");
			Assert.StartsWith("RsUIWindowBlockFriend: \"1/", Line(screen, "RsUIWindowBlockFriend:"));
			Assert.Contains("\"Block_User_Unblock_Ask\"", Line(Do("click RsUIWindowBlockFriend " + Slot(screen, "RsUILayoutBlockFriendSlot", u.Friend.NickName)), "RsUIMessageBox:"));
			// Answering the unblock question with Ok returns the block window's screen, which now
			// counts none blocked.
			Assert.StartsWith("RsUIWindowBlockFriend: \"0/", Line(Ok(), "RsUIWindowBlockFriend:"));
			Assert.False(Server(u.Me.UserID).Friend.IsBlockFriend(u.Friend.UserID));
			Assert.False(Server(u.Friend.UserID).Friend.IsBlockMeFriend(u.Me.UserID));
		}

		[Fact]
		public void VisitFriendsHome_CountsTheVisit_TheHeartBalloonGivesTheCropsItem_AndGoesBack()
		{
			// Both counts are read before the visit because earlier tests may already have visited
			// and collected.
			int visited = Server(u.Friend.UserID).Profile.TodayVisited, items = Server(u.Me.UserID).GetItemCurrentCount(1001);
			OpenFriendProfile();
			string screen = Do("click RsUIWindowPopupFriendProfile Visit");
			Assert.Contains("RsUIWindowFriendRoomTop:", screen);
			// The field line lists the friend's farm objects, so the visit loaded their home
			// rather than mine.
			Assert.Contains(" farm_1", Line(screen, "field:"));
			Assert.Contains(u.Me.UserID, Server(u.Friend.UserID).Friend.VisitFriendIDList);
			Assert.Equal(visited + 1, Server(u.Friend.UserID).Profile.TodayVisited);

			// a friend's farm 1 crop gives one of its item, once
			Assert.Contains("FriendVisitHeartBalloon(Clone)", Line(screen, "field:"));
			// Touching the balloon removes it from the field, so it can be taken only once.
			Assert.DoesNotContain("FriendVisitHeartBalloon", Line(Do("touch FriendVisitHeartBalloon(Clone)"), "field:"));
			Assert.Equal(items + 1, Server(u.Me.UserID).GetItemCurrentCount(1001));
			// One heart record for this friend is stored for the day; Back's shift of ToDay keeps
			// it while the tests play.
			Assert.Single(Server(u.Me.UserID).Friend.GetAcquireHeartInfo(u.Friend.UserID));

			screen = Do("click RsUIWindowFriendRoomTop MyRoom");
			Assert.Contains("RsUIWindowMainMenu:", screen);
			Assert.False(ObjectManager.instance.isFriendHome);
		}

		[Fact]
		public void FriendHomeList_OpenedWhileVisiting_ListsTheFollowedFriends_AndASlotVisitsThatFriend()
		{
			// The new user signs in on creation, so LogIn brings me back before following them.
			GameHost other = new GameHost();
			LogIn(u.Me.UserID);
			Do("click RsUIWindowFriendAdd " + Slot(Search(other.NickName), "RsUILayoutFriendAddSlot", other.NickName));
			Ok();
			OpenFriendProfile();
			Do("click RsUIWindowPopupFriendProfile Visit");
			string screen = Do("click RsUIWindowFriendRoomTop FriendListOpen");
			Slot(screen, "RsUILayoutFriendVisitSlot", u.Friend.NickName);
			// Clicking the other user's slot from inside a friend's home visits that user
			// directly.
			string visit = Do("click RsUIWindowFriendRoomTop " + Slot(screen, "RsUILayoutFriendVisitSlot", other.NickName));
			Assert.Equal(other.UserID, RsGlobalUserMgr.Get.FriendData.Profile.UserID);
			// The list is rebuilt on the second visit; equal slot counts show that no friend is
			// added a second time.
			Assert.Equal(screen.Split('\n').Count(l => l.Trim().StartsWith("RsUILayoutFriendVisitSlot#")), visit.Split('\n').Count(l => l.Trim().StartsWith("RsUILayoutFriendVisitSlot#")));	// listed once
			Assert.Contains(u.Me.UserID, Server(other.UserID).Friend.VisitFriendIDList);
		}

		[Fact]
		public void FriendHomeToggles_TheVisitorTabListsNoneOnTheLocalRoute_TheFriendTabListsTheFollowedFriendsAgain()
		{
			OpenFriendProfile();
			Do("click RsUIWindowPopupFriendProfile Visit");
			Do("click RsUIWindowFriendRoomTop FriendListOpen");
			// On the local route the visitor tab lists no slots, as the existing comment below
			// notes.
			string screen = Do("click RsUIWindowFriendRoomTop ToggleMyVisitor");
			Assert.Contains("ToggleMyVisitor: (on)", screen);
			Assert.DoesNotContain("RsUILayoutFriendVisitSlot#", screen);	// the visitor history is asked of the platform's game server
			screen = Do("click RsUIWindowFriendRoomTop ToggleFriend");
			Assert.Contains("ToggleFriend: (on)", screen);
			Slot(screen, "RsUILayoutFriendVisitSlot", u.Friend.NickName);
		}

		[Fact]
		public void EatFood_TheFriendsDishIsEatenOnce_ASecondVisitOffersItNoMore()
		{
			OpenFriendProfile();
			// The dish placed by the fixture shows as a balloon on the friend's field.
			Assert.Contains("Button_DefaultBalloonIcon(Clone)", Line(Do("click RsUIWindowPopupFriendProfile Visit"), "field:"));
			Do("touch Button_DefaultBalloonIcon(Clone)");
			// Read after eating, so the second visit is checked to give no more hearts.
			long hearts = Server(u.Me.UserID).Profile.Heart;
			Back();
			OpenFriendProfile();
			Assert.DoesNotContain("Button_DefaultBalloonIcon", Line(Do("click RsUIWindowPopupFriendProfile Visit"), "field:"));
			Assert.Equal(hearts, Server(u.Me.UserID).Profile.Heart);
			// The fixture's dish held two servings; one eaten leaves one, however many visits
			// follow.
			Assert.Equal(1, Server(u.Friend.UserID).Home.FieldDic[1].GetFieldObjectsByItemId(2301).Single().RemainCount);
		}

		[Fact]
		public void WriteGameFeed_ALevelUpShared_IsStored_AndTheTimelineShowsIt()
		{
			// Counted on the server before sharing so the +1 below is this share alone.
			int count = ServerArticles(u.Me.UserID).Count;
			Assert.DoesNotContain("RsUIWindowTimelineWrite:", ShareLevelUp());
			Assert.Equal(count + 1, ServerArticles(u.Me.UserID).Count);
			RsDBGameFeedArticle article = ServerArticles(u.Me.UserID).Values.Last();
			Assert.Equal((int)Ref_GameFeed.LEVELUP, article.type);
			Assert.Equal("Level up", article.content);	// the typed text
			Back();
			string slot = Timeline();
			Assert.Contains("\"" + u.Me.UserID + "\"", slot);
			Assert.Contains("\"Level up\"", slot);

			// nothing typed: the input's prompt is not stored
			Back();
			ShareLevelUp(null);
			// With nothing typed the stored content is the empty string, not the input's prompt
			// text.
			Assert.Equal("", ServerArticles(u.Me.UserID).Values.Last().content);
		}

		[Fact]
		public void LikeArticle_TheSlotsLikeIsStoredOncePerReader_AndCounted()
		{
			Timeline();
			// The first article in the client's list is the one shown in the timeline's first
			// slot, whose buttons are clicked below.
			string id = RsTimelineMgr.Get.ArticleList[0].articleId;
			Do("click RsUIWindowTimelineMain LoveToggle");
			// Toggled twice on purpose: the stored likes must still hold my ID only once.
			Do("click RsUIWindowTimelineMain LoveToggle");
			Assert.Equal(new[] { u.Me.UserID }, RsGlobalLocalDBMgr.Get.LoadTimeline().ArticleLoveDict[id]);
			Do("click RsUIWindowTimelineMain Close");
			int comments = RsGlobalLocalDBMgr.Get.LoadTimeline().GetComments(id)?.Count ?? 0;
			// The slot shows the comment count and then the like count, so the expected text pairs
			// the count read from the store with one like.
			Assert.Contains("\"" + comments + "\" \"1\"", Timeline());
		}

		[Fact]
		public void CommentOnArticle_IsStored_AndTheTimelineCountsIt()
		{
			Timeline();
			string id = RsTimelineMgr.Get.ArticleList[0].articleId;
			// Read before writing: the new comment is appended, so it sits at this old count as an
			// index, e.g. 2 comments before puts it at index 2.
			int comments = RsGlobalLocalDBMgr.Get.LoadTimeline().GetComments(id)?.Count ?? 0;
			Assert.Contains("RsUIWindowTimelinePost:", Do("click RsUIWindowTimelineMain Comment"));
			Do("type RsUIWindowTimelinePost CommentInput Nice one");
			Do("click RsUIWindowTimelinePost Write");
			Assert.Equal("Nice one", RsGlobalLocalDBMgr.Get.LoadTimeline().GetComments(id)[comments].content);

			Do("click RsUIWindowTimelinePost Close");
			Do("click RsUIWindowTimelineMain Close");
			Assert.Contains("\"" + (comments + 1) + "\"", Timeline());
		}

		[Fact]
		public void ViewOwnProfile_RefreshesTheProfileFromTheServer()
		{
			// following changes my count on the server only; the popup brings it to the client
			Follow(false);
			// Read while unfollowed; following once must raise it by one.
			int following = Server(u.Me.UserID).Profile.Following;
			Follow(true);
			// Closed first so the click opens the popup afresh, which is what fetches my profile
			// from the server into the client.
			RsUIWindow.CloseWindow(RsUIMode.WindowProfile);
			string screen = Do("click RsUIWindowRoomTop Profile");
			Assert.Contains("RsUIWindowPopupProfile", screen);
			Assert.Equal(following + 1, My.Following);
			Assert.Equal(RsString.Get(Ref_GameString.Profile_No_Title), CDPopupProfile.Get.ProfileTitle);
			// Unfollows again so later tests start from the state this one found.
			Follow(false);
		}

		[Fact]
		public void ProfileVisitors_ASecondPageAfterAFullOne_LeavesNoPagingSlotAmongTheVisitors()
		{
			// the visit history's pages as the game server hands them to the popup: a full page of 50, then a last one
			System.Collections.Generic.List<UserVisitHistoryEx> page(int from, int n) =>
				Enumerable.Range(from, n).Select(i => new UserVisitHistoryEx { playerId = "visitor" + i, nickname = "Visitor" + i, visitTime = 1000 - i }).ToList();
			Do("click RsUIWindowRoomTop Profile");
			// A full page of 50 adds a paging slot to ask for the next page.
			RsUIMode.WindowProfile.SetVisitFriendLayoutView(page(0, 50));
			Assert.Contains("RsUILayoutPagingSlot#1", Do("show"));
			// A page shorter than 50 is the last, so the paging slot is removed and only visitor
			// slots remain.
			RsUIMode.WindowProfile.SetVisitFriendLayoutView(page(50, 1));
			Assert.DoesNotContain("RsUILayoutPagingSlot", Do("show"));
			Do("click RsUIWindowPopupProfile Close");
		}

		[Fact]
		public void NpcFriendshipExp_IsAddedOnBothSides()
		{
			int exp = Server(u.Me.UserID).GFInfo.GetGFExp(1);
			// The exp is added through the client's NPC manager, and the "show" line lets the game
			// process the change before both sides are read.
			RsNPCManager.Get.AddGFExp(1, 50);
			u.Me.Do("show");
			Assert.Equal(exp + 50, RsGlobalUserMgr.Get.MyData.GFInfo.GetGFExp(1));
			Assert.Equal(exp + 50, Server(u.Me.UserID).GFInfo.GetGFExp(1));
		}

		[Fact]
		public void NpcFriendshipExp_IsInTheUserInfoTheSessionFileHolds()
		{
			RsNPCManager.Get.AddGFExp(1, 50);
			u.Me.Do("show");
			System.IO.MemoryStream file = new System.IO.MemoryStream();
			RsGlobalUserMgr.Get.MyData.Serializer(file);
			// The first four bytes of the written stream are skipped, and the text after them is
			// read back as the UserInfo that the session file holds.
			UserInfo saved = RsNetFunction.ToObject<UserInfo>(System.Text.Encoding.UTF8.GetString(file.ToArray(), 4, (int)file.Length - 4));
			Assert.Equal(RsGlobalUserMgr.Get.MyData.GFInfo.GetGFExp(1), saved.npcGoodFeelExps[1].gfExp);
		}
	}
}
