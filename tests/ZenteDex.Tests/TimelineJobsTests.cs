/*
 * Exercises the timeline over the platform login route. Each test logs a guest in through the
 * login tests' LogIn, writes articles with unique texts, finds their slots in the rendered screen
 * by regular expression, clicks the slot's child controls, and logs out at the end. Articles by
 * other players are created directly on the login tests' Server, whose Received log shows requests
 * that leave no trace on screen. Slot expects three quoted fields before an article's text. Shares
 * and Post cut the screen at a window's own line, so only that window's slots are matched.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using ZenteDex.Network;
using ZenteDex.Start;

using static ZenteDex.Tests.GameHost;

namespace ZenteDex.Tests
{
	/// <summary>The timeline's jobs on the platform route, played by a guest's typed lines from the room against the platform
	/// stand-in of the login tests (every guest there is one player; another player's article is written on the stand-in).</summary>
	public class TimelineJobsTests
	{
		[Fact]
		public void Post_ListsTheCommentsWritten_OneLiked_OneDeleted()
		{
			// Each test is a fresh guest login, and LogOut at its end lets the next test log in.
			Player player = ValrinorLoginTests.LogIn("OnButton_LoginGuest");
			string text = Write(player);
			// Clicking the article's slot opens its post window, where each Write adds a comment.
			player.Execute("click RsUIWindowTimelineMain " + Slot(Timeline(player), text));
			player.Execute("type RsUIWindowTimelinePost CommentInput First");
			player.Execute("click RsUIWindowTimelinePost Write");
			player.Execute("type RsUIWindowTimelinePost CommentInput Second");
			// Post cuts the screen at the post window, so slot #1 is the post's own article. The
			// field after its text is the comment count, 2.
			string post = Post(player.Execute("click RsUIWindowTimelinePost Write"));
			Assert.Contains("\"" + text + "\" \"2\"", Line(post, "RsUILayoutTimelineArticleSlot#1:"));
			Assert.EndsWith("\"First\"", Line(post, "RsUILayoutTimelineCommentSlot#1:"));
			Assert.EndsWith("\"Second\"", Line(post, "RsUILayoutTimelineCommentSlot#2:"));

			// Comment 1 is liked, and comment 2 goes through its Setting menu. Delete asks in a
			// box, whose Ok brings the confirmation box, whose Ok deletes.
			player.Execute("click RsUIWindowTimelinePost RsUILayoutTimelineCommentSlot#1/ToggleLike");
			player.Execute("click RsUIWindowTimelinePost RsUILayoutTimelineCommentSlot#2/Setting");
			player.Execute("click RsUIWindowTimelineSetting Delete");
			Assert.Equal("RsUIMessageBox: \"Timeline_Delete_Confirm\"", Line(player.Execute("click RsUIMessageBox m_Type2_Button_Ok"), "RsUIMessageBox:"));
			player.Execute("click RsUIMessageBox m_Type2_Button_Ok");
			player.Execute("click RsUIWindowTimelinePost Close");
			// Read again, the article counts 1 comment, the remaining comment keeps its like, and
			// slot #2 renders no line at all.
			post = Post(player.Execute("click RsUIWindowTimelineMain " + Slot(Timeline(player), text)));	// read again
			Assert.Contains("\"" + text + "\" \"1\"", Line(post, "RsUILayoutTimelineArticleSlot#1:"));
			Assert.EndsWith("\"First\"", Line(post, "RsUILayoutTimelineCommentSlot#1:"));
			Assert.Equal("RsUILayoutTimelineCommentSlot#1/LikeCount: \"1\"", Line(post, "RsUILayoutTimelineCommentSlot#1/LikeCount:"));
			Assert.Equal("", Line(post, "RsUILayoutTimelineCommentSlot#2:"));
			ValrinorLoginTests.LogOut();
		}

		[Fact]
		public void Article_LikersListTheLiker_AShareIsListed_AndItsSharersListTheSharer()
		{
			Player player = ValrinorLoginTests.LogIn("OnButton_LoginGuest");
			// me is the guest's id followed by a count of 1, as a liker or sharer slot renders it.
			string text = Write(player), slot = Slot(Timeline(player), text), me = "\"" + RsNetwork.Get.UserID + "\" \"1\"";
			player.Execute("click RsUIWindowTimelineMain " + slot + "/LoveToggle");
			// LikeObj opens the list of likers.
			string screen = player.Execute("click RsUIWindowTimelineMain " + slot + "/LikeObj");
			Assert.Equal("RsUILayoutTimelineSympthUserSlot#1: " + me, Line(screen, "RsUILayoutTimelineSympthUserSlot#1:"));
			player.Execute("click RsUIWindowTimelineSympathyList Close");

			Assert.Contains("RsUIWindowTimelineWrite:", player.Execute("click RsUIWindowTimelineMain " + slot + "/ShareBtnObj"));	// the share writer
			player.Execute("type RsUIWindowTimelineWrite InputContent Look");
			screen = player.Execute("click RsUIWindowTimelineWrite Write");
			Assert.Equal("RsUIMessageBox: \"Timeline_Write_Success\"", Line(screen, "RsUIMessageBox:"));
			// The share is a new article that shows its own text followed by the original's text.
			Assert.Matches("RsUILayoutTimelineArticleSlot#\\d+: .*\"Look\" \"" + text + "\"", screen);	// the share: its text and the original's
			player.Execute("click RsUIMessageBox m_Type2_Button_Ok");
			// The original's slot is found again in the screen after sharing. Its ShareCountObj
			// opens the sharer list, titled with the share button's label and a count of 1.
			screen = player.Execute("click RsUIWindowTimelineMain " + Slot(screen, text) + "/ShareCountObj");
			Assert.Equal("RsUIWindowTimelineSympathyList: \"Btn_post_share\" \"1\" \"Title_Count\"", Line(screen, "RsUIWindowTimelineSympathyList:"));
			Assert.Equal("RsUILayoutTimelineSympthUserSlot#1: " + me, Line(screen, "RsUILayoutTimelineSympthUserSlot#1:"));
			ValrinorLoginTests.LogOut();
		}

		[Fact]
		public void OwnFeed_ListsOnlyOwnArticles_AndOneIsDeletedThroughItsSettings()
		{
			Player player = ValrinorLoginTests.LogIn("OnButton_LoginGuest");
			// A unique text written as another user's article: the feed of all lists it, but the
			// own feed must not.
			string others = "Others" + Guid.NewGuid().ToString("N").Substring(0, 8);
			ValrinorLoginTests.Server.Article("other" + others, others);
			string text = Write(player);
			Slot(Timeline(player), others);
			// ToggleArticleAuthor switches the window to the player's own articles.
			string screen = player.Execute("click RsUIWindowTimelineMain ToggleArticleAuthor");
			Assert.DoesNotContain(others, screen);
			player.Execute("click RsUIWindowTimelineMain " + Slot(screen, text) + "/Setting");
			player.Execute("click RsUIWindowTimelineSetting Delete");
			Assert.Equal("RsUIMessageBox: \"Timeline_Delete_Confirm\"", Line(player.Execute("click RsUIMessageBox m_Type2_Button_Ok"), "RsUIMessageBox:"));
			player.Execute("click RsUIMessageBox m_Type2_Button_Ok");
			player.Execute("click RsUIWindowTimelineMain Close");
			// Reopening keeps the own-feed toggle on, and the deleted article stays gone.
			// ToggleArticleAll then brings back the feed of all.
			screen = player.Execute("click RsUIWindowMainMenu Timeline");	// the own feed read again
			Assert.Equal("ToggleArticleAuthor: (on)", Line(screen, "ToggleArticleAuthor:"));
			Assert.DoesNotContain(text, screen);
			player.Execute("click RsUIWindowTimelineMain ToggleArticleAll");
			ValrinorLoginTests.LogOut();
		}

		[Fact]
		public void AnotherPlayersArticle_OpensItsAuthorsProfile_AndIsReported()
		{
			Player player = ValrinorLoginTests.LogIn("OnButton_LoginGuest");
			string author = "author" + Guid.NewGuid().ToString("N").Substring(0, 8);
			// The id returned for the written article is the one the report request must carry.
			string id = ValrinorLoginTests.Server.Article(author, "Hello from " + author);
			string slot = Slot(Timeline(player), "Hello from " + author);
			string screen = player.Execute("click RsUIWindowTimelineMain " + slot + "/Profile");
			Assert.StartsWith("RsUIWindowPopupFriendProfile: \"" + author + "\"", Line(screen, "RsUIWindowPopupFriendProfile:"));
			player.Execute("click RsUIWindowPopupFriendProfile Close");
			player.Execute("click RsUIWindowTimelineMain " + slot + "/Setting");
			player.Execute("click RsUIWindowTimelineSetting Report");
			// Report asks first. After Ok, the server's last reportArticle request names the
			// article's id.
			screen = player.Execute("click RsUIMessageBox m_Type2_Button_Ok");
			Assert.Equal("RsUIMessageBox: \"Timeline_Hide_After_Report\"", Line(screen, "RsUIMessageBox:"));
			Assert.DoesNotContain("Hello from " + author, screen);	// hidden from the reporter's timeline
			Assert.Equal(id, (string)ValrinorLoginTests.Server.Received.Last(r => r.Key == "game:myhome_social://v1/timeline/reportArticle").Value["articleId"]);
			ValrinorLoginTests.LogOut();
		}

		[Fact]
		public void DeletingAShare_LeavesTheSharesOfAnotherArticleAsTheyWere()
		{
			Player player = ValrinorLoginTests.LogIn("OnButton_LoginGuest");
			// a is shared once and b twice, so b has two share labels that must survive deleting
			// a's share.
			string a = Write(player), b = Write(player), screen = null;
			foreach (string text in new[] { a, b, b })
			{
				player.Execute("click RsUIWindowTimelineMain " + Slot(Timeline(player), text) + "/ShareBtnObj");
				player.Execute("type RsUIWindowTimelineWrite InputContent Look" + text);
				player.Execute("click RsUIWindowTimelineWrite Write");
				// Each share's success box is answered, and the screen after the last answer lists
				// all three shares.
				screen = player.Execute("click RsUIMessageBox m_Type2_Button_Ok");
			}
			string[] sharesOfB = Shares(screen, b);
			Assert.Equal(2, sharesOfB.Length);

			// a's share is found by "Look" plus a's text and deleted through its settings, with
			// two Oks as for a comment.
			player.Execute("click RsUIWindowTimelineMain " + Regex.Match(screen, "(RsUILayoutTimelineArticleSlot#\\d+): .*\"Look" + a + "\"").Groups[1].Value + "/Setting");
			player.Execute("click RsUIWindowTimelineSetting Delete");
			Assert.Equal("RsUIMessageBox: \"Timeline_Delete_Confirm\"", Line(player.Execute("click RsUIMessageBox m_Type2_Button_Ok"), "RsUIMessageBox:"));
			screen = player.Execute("click RsUIMessageBox m_Type2_Button_Ok");
			Assert.Empty(Shares(screen, a));
			Assert.Equal(sharesOfB, Shares(screen, b));	// the deleted share's target count is not shown on them
			ValrinorLoginTests.LogOut();
		}

		// a new article of the player's, its text unique, written from the timeline's write window
		static string Write(Player player)
		{
			// The random suffix makes the text unique, so Slot finds this article even with
			// earlier tests' posts on the server.
			string text = "Post" + Guid.NewGuid().ToString("N").Substring(0, 8);
			player.Execute("click RsUIWindowMainMenu Timeline");
			player.Execute("click RsUIWindowTimelineMain Write");
			player.Execute("type RsUIWindowTimelineWrite InputContent " + text);
			player.Execute("click RsUIWindowTimelineWrite Write");
			player.Execute("click RsUIWindowTimelineMain Close");
			return text;
		}

		// the timeline read from the server, the feed of all
		static string Timeline(Player player)
		{
			player.Execute("click RsUIWindowMainMenu Timeline");
			// Clicking ToggleArticleAll after opening shows the feed of all even if the own feed
			// was left selected.
			return player.Execute("click RsUIWindowTimelineMain ToggleArticleAll");
		}

		// the timeline's article slot whose text is this ("RsUILayoutTimelineArticleSlot#<n>"; a share shows its own text)
		static string Slot(string screen, string text)
		{
			// Only the part from the timeline window's line on is searched. The text must follow
			// three quoted fields, so a line such as `RsUILayoutTimelineArticleSlot#3: "a" "b" "c"
			// "Post1"` gives RsUILayoutTimelineArticleSlot#3 for Post1. The test fails if none
			// matches.
			Match slot = Regex.Match(screen.Substring(screen.IndexOf("RsUIWindowTimelineMain:")),
				"^\\s*(RsUILayoutTimelineArticleSlot#\\d+): (\"[^\"]*\" ){3}\"" + Regex.Escape(text) + "\"", RegexOptions.Multiline);
			Assert.True(slot.Success, text + " is not listed");
			return slot.Groups[1].Value;
		}

		// the labels of the timeline's shares of the article whose text is this, from the fourth on (after the level, the
		// title and the time)
		static string[] Shares(string screen, string text)
		{
			// A share matches only when "Look" plus the text is directly followed by the original
			// text. The captured rest of the line is compared before and after a deletion.
			return Regex.Matches(screen.Substring(screen.IndexOf("RsUIWindowTimelineMain:")),
				"^\\s*RsUILayoutTimelineArticleSlot#\\d+: (?:\"[^\"]*\" ){3}(.*\"Look" + Regex.Escape(text) + "\" \"" + Regex.Escape(text) + "\".*)$", RegexOptions.Multiline)
				.Select(m => m.Groups[1].Value).ToArray();
		}

		/// <summary>
		/// Everything from the post window's line on, so the article slot #1 and comment slots read
		/// there belong to the post window.
		/// </summary>
		static string Post(string screen)
		{
			return screen.Substring(screen.IndexOf("RsUIWindowTimelinePost:"));
		}
	}
}
