using System;
using System.IO;
using System.Linq;
using SkiaSharp;
using Xunit;
using ZenteDex.Start;

namespace ZenteDex.Tests
{
	/// <summary>The jobs that make files of pictures, on the platform route of the login tests: the files are read back as
	/// pictures (SkiaSharp decodes them here).</summary>
	public class PictureJobsTests
	{
		[Fact]
		public void ProfilePhoto_UploadsTheGalleryPictureAsAJpegWithItsThumbnail_AndTheImageCacheKeepsThemAsPictures()
		{
			string picture = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
			using (SKBitmap red = new SKBitmap(300, 200))
			{
				red.Erase(SKColors.Red);
				File.WriteAllBytes(picture, red.Encode(SKEncodedImageFormat.Png, 100).ToArray());
			}
			Environment.SetEnvironmentVariable("ZENTEDEX_GALLERY_IMAGE", picture);	// the picture the gallery holds
			try
			{
				Player player = ValrinorLoginTests.LogIn("OnButton_LoginGuest");
				string cache = Path.Combine(UnityEngine.Application.persistentDataPath, Constants.FOLDER_IMAGECASHING);
				string[] cached = Directory.Exists(cache) ? Directory.GetFiles(cache, "*.jpg") : new string[0];
				player.Execute("click RsUIWindowRoomTop Profile");
				player.Execute("click RsUIWindowPopupProfile Photo1");
				player.Execute("click RsUIWindowPopupPhotoPreview Change");
				player.Execute("click RsUIWindowPopupPhotoSelect Album");
				string screen = player.Execute("click RsUIWindowPopupImageCrop Confirm");
				var set = ValrinorLoginTests.Server.Received.Last(r => r.Key == "game:myhome_game://v1/profile/image/set").Value;
				Assert.Equal("Photo1: \"" + (string)set["filename"] + "\"", GameHost.Line(screen, "Photo1:"));
				string uploads = Path.Combine(UnityEngine.Application.persistentDataPath, "S3", ValrinorLoginTests.Server.AppId, "temp");
				// the crop's centre square as it is, and the thumbnail RsAWSMgr resizes to at most 150 a side
				Assert.Equal((200, 200), RedJpeg(Path.Combine(uploads, (string)set["filename"])));
				Assert.Equal((150, 150), RedJpeg(Path.Combine(uploads, (string)set["thumbFilename"])));
				Assert.Equal(new[] { (150, 150), (200, 200) }, Directory.GetFiles(cache, "*.jpg").Except(cached).Select(RedJpeg).OrderBy(size => size.Item1));
				ValrinorLoginTests.LogOut();
			}
			finally
			{
				Environment.SetEnvironmentVariable("ZENTEDEX_GALLERY_IMAGE", null);
				File.Delete(picture);
			}
		}

		[Fact]
		public void UrlImage_WhoseDownloadFails_AnswersWithNullTheCallbackThatWaitedOnIt()
		{
			string url = new Uri(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png")).AbsoluteUri;	// no such file
			RsImageUrlLoadInfo info = new RsImageUrlLoadInfo(url);
			info.CurrentState = RsImageUrlLoadInfo.eState.Downloading;
			int answers = 0;
			RsImageUrlLoadInfo answer = info;
			info.AddFunc(loaded => { answers++; answer = loaded; });
			using (UnityEngine.WWW www = new UnityEngine.WWW(url))
				info.OnLoadFinished(www);
			Assert.Equal(1, answers);
			Assert.Null(answer);
		}

		// the size of a file that is a JPEG, decodes and is red at its centre
		static (int, int) RedJpeg(string file)
		{
			byte[] data = File.ReadAllBytes(file);
			Assert.True(data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8, file + " is no JPEG");
			using (SKBitmap bitmap = SKBitmap.Decode(data))
			{
				SKColor centre = bitmap.GetPixel(bitmap.Width / 2, bitmap.Height / 2);
				Assert.True(centre.Red > 240 && centre.Green < 16 && centre.Blue < 16, file + " at its centre: " + centre);
				return (bitmap.Width, bitmap.Height);
			}
		}
	}
}
