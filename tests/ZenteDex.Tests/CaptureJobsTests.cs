using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SkiaSharp;
using Xunit;
using ZenteDex.GameData;
using ZenteDex.Network;
using ZenteDex.Start;

using static ZenteDex.Tests.GameHost;

namespace ZenteDex.Tests
{
	/// <summary>The room's screenshot and the timeline windows' counters and asks, by the player's typed lines: the capture
	/// window from the room menu, its shot and full shot saved as PNG files, its share written as the timeline's field
	/// article; on the platform route the article's picture uploaded, and the post's comment counter and hide ask.</summary>
	public class CaptureJobsTests : IClassFixture<GameHost>
	{
		readonly GameHost m_Host;

		public CaptureJobsTests(GameHost host)
		{
			m_Host = host;
			Back();
		}

		string Do(string line) { return m_Host.Do(line); }

		// the picture the last shot saved (a desktop's camera roll: beside the data folder), decoded; the file is removed
		static SKBitmap Saved()
		{
			FileInfo file = new DirectoryInfo(UnityEngine.Application.persistentDataPath).GetFiles("myhome_capture_*.png").OrderBy(f => f.LastWriteTimeUtc).Last();
			SKBitmap picture = SKBitmap.Decode(file.FullName);
			file.Delete();
			return picture;
		}

		// a shot from the room's capture window, answered
		void Shot()
		{
			Do("click RsUIWindowMainMenu Screenshot");
			Assert.Equal("RsUIMessageBox: \"Capture_Success\"", Line(Do("click RsCaptureManager ScreenShot"), "RsUIMessageBox:"));
			Do("click RsUIMessageBox m_Type2_Button_Ok");
		}

		[Fact]
		public void ShotAndFullShot_SaveAPngOfTheScreenAndOfTheCaptureRectangle_AndTheCloseBringsBackTheRoom()
		{
			Shot();
			using (SKBitmap shot = Saved())
				Assert.Equal((UnityEngine.Screen.width, UnityEngine.Screen.height), (shot.Width, shot.Height));
			Assert.Equal("RsUIMessageBox: \"Capture_Success\"", Line(Do("click RsCaptureManager FullShot"), "RsUIMessageBox:"));
			using (SKBitmap full = Saved())
				Assert.Equal((1024, 1024), (full.Width, full.Height));	// the field's capture rectangle (2048 square, in twice the render's units)
			Do("click RsUIMessageBox m_Type2_Button_Ok");
			string screen = Do("click RsCaptureManager Close");
			Assert.DoesNotContain("RsCaptureManager:", screen);
			Assert.Contains("RsUIWindowMainMenu:", screen);
		}

		[Fact]
		public void Share_OpensTheWriteWithItsPreview_AndWritePostsAFieldArticleTheTimelineLists()
		{
			Shot();
			string screen = Do("click RsCaptureManager Share");
			Assert.Contains("\n  Preview:", screen.Substring(screen.IndexOf("RsUIWindowTimelineWrite:")));
			Assert.Contains("RsUIWindowShopSetPreview:", Do("click RsUIWindowTimelineWrite Preview"));
			Assert.DoesNotContain("RsUIWindowShopSetPreview:", Do("click RsUIWindowShopSetPreview Close"));
			string text = "Room" + Guid.NewGuid().ToString("N").Substring(0, 8);
			screen = Do("type RsUIWindowTimelineWrite InputContent " + text);
			Assert.Equal("InputContent: \"" + text + "\" \"" + (RsServerConstants.Get.TIMELINE_BODY_TEXT_MAX - text.Length) + "\"", Line(screen, "InputContent:"));	// the counter
			Do("click RsUIWindowTimelineWrite Write");
			Assert.Equal((int)Ref_GameFeed.FIELD, RsGlobalLocalDBMgr.Get.LoadTimeline().ArticleDict[RsNetwork.Get.UserID].Values.Single(a => a.content == text).type);
			Do("click RsCaptureManager Close");
			Assert.Matches("RsUILayoutTimelineArticleSlot#\\d+: .*\"" + text + "\"", Do("click RsUIWindowMainMenu Timeline"));
			Saved().Dispose();
		}

		[Fact]
		public void FieldArticle_OnThePlatformRoute_UploadsItsPictureAsAJpeg()
		{
			Player player = ValrinorLoginTests.LogIn("OnButton_LoginGuest");
			Shot();
			Saved().Dispose();
			player.Execute("click RsCaptureManager Share");
			player.Execute("type RsUIWindowTimelineWrite InputContent My room");
			Assert.Equal("RsUIMessageBox: \"Timeline_Write_Success\"", Line(player.Execute("click RsUIWindowTimelineWrite Write"), "RsUIMessageBox:"));
			string file = (string)ValrinorLoginTests.Server.Received.Last(r => r.Key == "game:myhome_social://v1/timeline/writeGameFeedArticle").Value["imageUrl"];
			using (SKBitmap picture = SKBitmap.Decode(Path.Combine(UnityEngine.Application.persistentDataPath, "S3", ValrinorLoginTests.Server.AppId, "temp", file)))
				Assert.Equal((640, 1024), (picture.Width, picture.Height));	// the screen's shot at the full size's height
			ValrinorLoginTests.LogOut();
			new GameHost();	// the local user the other tests play
		}

		[Fact]
		public void Post_CountsTheTypedCharacters_AndACommentIsHiddenAfterTheReportAsk()
		{
			Player player = ValrinorLoginTests.LogIn("OnButton_LoginGuest");
			player.Execute("click RsUIWindowMainMenu Timeline");
			player.Execute("click RsUIWindowTimelineMain Write");
			string text = "Post" + Guid.NewGuid().ToString("N").Substring(0, 8);
			player.Execute("type RsUIWindowTimelineWrite InputContent " + text);
			player.Execute("click RsUIWindowTimelineWrite Write");
			player.Execute("click RsUIWindowTimelineMain Close");
			player.Execute("click RsUIWindowMainMenu Timeline");
			string screen = player.Execute("click RsUIWindowTimelineMain ToggleArticleAll");	// read again
			player.Execute("click RsUIWindowTimelineMain " + Regex.Match(screen, "(RsUILayoutTimelineArticleSlot#\\d+): .*\"" + text + "\"").Groups[1].Value);
			Assert.DoesNotContain("\n  Write:", player.Execute("show").Split("RsUIWindowTimelinePost:")[1]);	// nothing typed yet
			string post = player.Execute("type RsUIWindowTimelinePost CommentInput Nice").Split("RsUIWindowTimelinePost:")[1];
			Assert.Equal("CommentInput: \"Nice\" \"" + (RsServerConstants.Get.TIMELINE_REPLY_TEXT_MAX - 4) + "\"", Line(post, "CommentInput:"));
			player.Execute("click RsUIWindowTimelinePost Write");
			player.Execute("click RsUIWindowTimelinePost RsUILayoutTimelineCommentSlot#1/Setting");
			Assert.Equal("RsUIMessageBox: \"Timeline_Hide_After_Report_Ask\"", Line(player.Execute("click RsUIWindowTimelineSetting CommentHideAsk"), "RsUIMessageBox:"));
			screen = player.Execute("click RsUIMessageBox m_Type2_Button_Ok");
			Assert.Equal("RsUIMessageBox: \"Timeline_Hide_Confirm\"", Line(screen, "RsUIMessageBox:"));
			Assert.Equal("", Line(screen, "RsUILayoutTimelineCommentSlot#1:"));
			ValrinorLoginTests.LogOut();
			new GameHost();
		}
	}
}
