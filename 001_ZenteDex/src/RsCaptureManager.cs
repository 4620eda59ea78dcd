/*
 * Runs the capture window: showing it hides the field HUD panels and sets the camera zoom range to
 * ZoomFactor_Min..ZoomFactor_Max, and hiding it restores both. A normal shot reads the finished
 * screen frame, while a full shot renders a square capture camera into a render texture, crops the
 * field area and stamps a watermark. Each path encodes a PNG, keeps the bytes in captureScreenShot
 * and writes a timestamped file except on iPhone. After a white fade the file is read back to
 * choose between OnSaveComplete and OnSaveFail, which can also arrive through RsCaptureReceiver.
 * On success the share button and a balloon appear, and the balloon hides itself after 7 seconds.
 */
using UnityEngine;

using System.IO;
using System.Collections;

using ZenteDex.GameData;

public class RsCaptureManager : RsUIWindow
{ // 010 //
	#region member...
	/// <summary>
	/// Set in OnAwakeUI; GET returns null until this window has woken, which RsCaptureReceiver
	/// checks before forwarding.
	/// </summary>
	static RsCaptureManager instance = null;
	public static RsCaptureManager GET { get { return instance; } }

	public GameObject				SceenshotGroup		= null;
	public GameObject				WaterMark			= null;
	public GameObject				Button_Share		= null;
	public GameObject				Ballon_Share		= null;

	/// <summary>
	/// Sprite_WatarMark_01 is meant for full-size crops and _02 for halved crops in
	/// OnCaptureRenderTexture; their pixels are read on the CPU, so the textures must be readable.
	/// </summary>
	public Sprite					Sprite_WatarMark_01 = null;
	public Sprite					Sprite_WatarMark_02 = null;

	/// <summary>
	/// When true, toggling the result panel leaves the field balloon panel alone.
	/// </summary>
	public bool						Hide_UIBallons		= true;
	public float					ZoomFactor_Min		= 0.125f;
	public float					ZoomFactor_Max		= 0.9f;

	/// <summary>
	/// Camera zoom range (x minimum, y maximum) from before the window opened, put back in
	/// OnHideBefore.
	/// </summary>
	Vector2 originZoomFactor					= Vector2.zero;

	/// <summary>
	/// Prefix for saved files: a capture becomes prefix + yyyyMMddHHmmss + .png, so two captures in
	/// the same second map to one path and the later write replaces the file.
	/// </summary>
	string fileName								= "myhome_capture_";
	string lastSavePath							= null;
	/// <summary>
	/// Relative Android folder; GetPathCameraRoll drops its trailing slash before joining the file
	/// name, and the capture coroutines create it when missing.
	/// </summary>
	string SS_Path_Android						= "mnt/sdcard/DCIM/Camera/";

	/// <summary>
	/// Pixel size of the last encoded PNG, sent along with the bytes when sharing.
	/// </summary>
	int CaptureSizeX							= 0;
	int CaptureSizeY							= 0;

	/// <summary>
	/// PNG bytes of the last capture; OnTimeLineShare needs it non-null and OnHideBefore clears it.
	/// </summary>
	byte[] captureScreenShot					= null;
	GameObject iOSReceiver						= null;
	/// <summary>
	/// Time.time when the share balloon was shown; 0 means no auto-hide is pending.
	/// </summary>
	float ballonShowtime						= 0.0f;

	// Panorama Size //
	public int fileSize_W						= 3200;
	/// <summary>
	/// Crop rectangle of the last full shot in render-texture pixels, filled in
	/// OnCaptureRenderTexture.
	/// </summary>
	public int posX								= 0;
	public int posY								= 0;
	public int sizeW							= 0;
	public int sizeH							= 0;
	/// <summary>
	/// Gap in pixels between the watermark and the right and bottom edges of the cropped image.
	/// </summary>
	public int padding							= 0;

	/// <summary>
	/// Filled only on Android in OnShowAfter; while it is 0, RefreshAndroidGallery takes the
	/// below-19 broadcast branch.
	/// </summary>
	int android_sdk_level = 0;
	#endregion

	#region UnityEvent..
	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
		instance = this;
	}

	protected override void OnShowAfter()
	{
		if(null != SceenshotGroup) 
		{
			SceenshotGroup.SetActive(true);
		}
		if(null != WaterMark)
		{
			WaterMark.SetActive(false);
		}
		if(null != Button_Share)
		{
			Button_Share.SetActive(false);
		}
		if(null != Ballon_Share)
		{
			Ballon_Share.SetActive(false);
		}

		if(null != RsUIPanelFieldBalloon.Get)
		{
			RsUIPanelFieldBalloon.Get.gameObject.SetActive(false);
		}
		if(null != RsUIPanelResultObjMgr.Get)
		{
			RsUIPanelResultObjMgr.Get.gameObject.SetActive(false);
		}
		if(null != RsUIPanelIndicatorMgr.Get)
		{
			RsUIPanelIndicatorMgr.Get.gameObject.SetActive(false);
		}

		// Saves the current range before replacing it so OnHideBefore can restore it;
		// CameraCtrl.instance must exist here.
		originZoomFactor = CameraCtrl.instance.m_ConvertZoomFactor;
		CameraCtrl.instance.m_ConvertZoomFactor = new Vector2(ZoomFactor_Min, ZoomFactor_Max);

		if(Application.platform == RuntimePlatform.Android)
		{
			android_sdk_level = GetSDKLevel();
		}

		if(null == iOSReceiver)
		{
			// Creates a GameObject named RsCaptureReceiver whose methods forward save results to
			// this window; OnHideBefore destroys it.
			iOSReceiver = new GameObject();
			iOSReceiver.AddComponent<RsCaptureReceiver>();
			iOSReceiver.name = "RsCaptureReceiver";
		}
	}

	protected override void OnHideBefore()
	{
		// Drops the kept PNG so a later share cannot send a capture from an earlier session.
		captureScreenShot = null;

		if(null != RsUIPanelFieldBalloon.Get)
		{
			RsUIPanelFieldBalloon.Get.gameObject.SetActive(true);
		}
		if(null != RsUIPanelResultObjMgr.Get)
		{
			RsUIPanelResultObjMgr.Get.gameObject.SetActive(true);
		}
		if(null != RsUIPanelIndicatorMgr.Get)
		{
			RsUIPanelIndicatorMgr.Get.gameObject.SetActive(true);
		}

		CameraCtrl.instance.m_ConvertZoomFactor = originZoomFactor;
		// Pulls the live zoom back inside the restored range before Reset, e.g. with a range of
		// 0.5..1.0 and the camera left at 0.125 the zoom becomes 0.5.
		if(CameraCtrl.instance.m_tk2dCamera.ZoomFactor < originZoomFactor.x)
		{
			CameraCtrl.instance.m_tk2dCamera.ZoomFactor = originZoomFactor.x;
		}
		else if(CameraCtrl.instance.m_tk2dCamera.ZoomFactor > originZoomFactor.y)
		{
			CameraCtrl.instance.m_tk2dCamera.ZoomFactor = originZoomFactor.y;
		}
		CameraCtrl.instance.Reset();
		if(null != iOSReceiver)
		{
			DestroyImmediate(iOSReceiver);
		}
	}

	protected override void OnUpdateUI()
	{
		// Hides the share balloon once more than 7 seconds have passed since OnSaveComplete showed
		// it; resetting to 0 stops the check.
		if(0 < ballonShowtime && Time.time - ballonShowtime > 7.0f)
		{
			ballonShowtime = 0;
			if(null != Ballon_Share) 
			{
				Ballon_Share.SetActive(false);
            }
		}
	}
	#endregion

	#region Screen Capture...
	/// <summary>
	/// Hides the capture UI group and shows the watermark before the frame is grabbed, so the image
	/// carries the watermark but not the buttons; OnCaptureTexture2D reverses both afterwards.
	/// </summary>
	public void OnScreenShot() // 010 //
	{
		if(null != SceenshotGroup)
		{
			SceenshotGroup.SetActive(false);
		}
		if(null != WaterMark)
		{
			WaterMark.SetActive(true);
		}

		StartCoroutine(OnCaptureTexture2D());
	}

	public void OnTogglePanelResultOBject(UIToggle toggle)
	{
		// Toggle on hides the result panel; the field balloon panel follows the toggle only when
		// Hide_UIBallons is false.
		if(false == toggle.value)
		{
			if(null != RsUIPanelResultObjMgr.Get)
			{
				RsUIPanelResultObjMgr.Get.gameObject.SetActive(true);
			}
			if(!Hide_UIBallons && null != RsUIPanelFieldBalloon.Get)
			{
				RsUIPanelFieldBalloon.Get.gameObject.SetActive(true);
			}
		}
		else
		{
			if(null != RsUIPanelResultObjMgr.Get)
			{
            	RsUIPanelResultObjMgr.Get.gameObject.SetActive(false);
			}
			if(!Hide_UIBallons && null != RsUIPanelFieldBalloon.Get)
			{
				RsUIPanelFieldBalloon.Get.gameObject.SetActive(false);
			}
		}
	}

	public IEnumerator OnCaptureTexture2D() // 010 //
	{
        // The path is fixed before the wait, so the timestamp is the moment the shot was
        // requested.
        System.DateTime dateTimeNow 			= System.DateTime.Now;
		string timeNow 							= dateTimeNow.ToString("yyyyMMddHHmmss");
		string saveFileName 					= string.Format("{0}{1}.png", fileName, timeNow);
		string mPath 							= GetPathCameraRoll(saveFileName);

		// Waiting for the end of the frame lets ReadPixels copy the fully rendered frame, with the
		// changes made in OnScreenShot already drawn.
		yield return new WaitForEndOfFrame();

		try
		{
			// RGB24 keeps no alpha; the texture lives only until it is encoded and is destroyed
			// right after.
			Texture2D tex 						= new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
    		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);
	        tex.Apply();
			captureScreenShot					 = tex.EncodeToPNG();
			CaptureSizeX						 = tex.width;
			CaptureSizeY						 = tex.height;
			DestroyImmediate(tex);

			// On iPhone nothing is written here; the bytes go to SaveToIOSCameraRoll after the
			// fade instead.
			if(Application.platform != RuntimePlatform.IPhonePlayer)
			{
				if(Application.platform == RuntimePlatform.Android && false == System.IO.Directory.Exists(SS_Path_Android))
				{
					System.IO.Directory.CreateDirectory(SS_Path_Android);
				}
				File.WriteAllBytes(mPath, captureScreenShot);
			}
		}
		catch(System.Exception ex)
		{
			RsDebug.LogError(this, "OnCaptureTexture : {0}", ex.ToString());
		}

		// A short white flash plays before the UI is restored and the wait window is shown.
		yield return StartCoroutine(RsUIGlobalCommon.Get._FadeOut(0.1f, Color.white));
		yield return StartCoroutine(RsUIGlobalCommon.Get._FadeIn(0.2f));
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		if(null != SceenshotGroup)
		{
			SceenshotGroup.SetActive(true);
		}
		if(null != WaterMark)
		{
			WaterMark.SetActive(false);
		}

		try
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				SaveToIOSCameraRoll(captureScreenShot);
			}
			else
			{
				// Reads the file back to verify it; a missing file makes ReadAllBytes throw, which
				// lands in the catch below that logs and hides the wait window without calling
				// OnSaveFail.
				byte[] fileData 				 = File.ReadAllBytes(mPath);
				if(true == File.Exists(mPath) && 0 < fileData.Length)
				{
					RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
					RsDebug.Log(eRsDebug.ByTed, "Sucess Capture : " + mPath);
					// lastSavePath records the verified file and is set to empty on failure.
					lastSavePath				 = mPath;
               		OnSaveComplete();

					if(Application.platform == RuntimePlatform.Android)
					{
						// Asks Android to index the new file so it appears in the gallery.
						RefreshAndroidGallery(mPath);
					}
				}
				else
				{
					RsDebug.Log(eRsDebug.ByTed, "Fail Capture : " + mPath);
					if(File.Exists(mPath))
					{
						File.Delete(mPath);
					}

					lastSavePath				 = string.Empty;
               		OnSaveFail();
				}
			}
		}
		catch(System.Exception ex)
		{
			RsDebug.LogError(this, "OnCaptureTexture : {0}", ex.ToString());
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
		}

		yield return new WaitForEndOfFrame();
	}
	#endregion

	#region Panoram Capture...
	/// <summary>
	/// Same UI swap as OnScreenShot, but the image comes from the panorama capture camera rather
	/// than the screen.
	/// </summary>
	public void SetFullShot() // 010 //
	{
		if(null != SceenshotGroup)
		{
			SceenshotGroup.SetActive(false);
		}
		if(null != WaterMark)
		{
			WaterMark.SetActive(true);
		}

		StartCoroutine(OnCaptureRenderTexture());
	}

	IEnumerator OnCaptureRenderTexture()
	{
		// The wait window goes up first, and a 0.2 second pause follows before rendering starts.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
		yield return new WaitForSeconds(0.2f);
		System.DateTime dateTimeNow 			 = System.DateTime.Now;
		string timeNow 							 = dateTimeNow.ToString("yyyyMMddHHmmss");
		string saveFileName 					 = string.Format("{0}{1}.png", fileName, timeNow);
		string mPath 							 = GetPathCameraRoll(saveFileName);

		// RsPanoramaManager.GET must be set; the capture camera is switched on only for this
		// render and off again after the fade.
		Camera scaleCam 						 = RsPanoramaManager.GET.CaptureCamera;
		scaleCam.gameObject.SetActive(true);
		// Aspect 1 matches the square 2048 x 2048 render texture, so the view is not stretched.
		scaleCam.aspect 						 = 1;

		try
		{
			bool isHalf = false;
			isHalf 								 = true;

			RenderTexture rTex 					 = new RenderTexture(2048, 2048, 24);
			scaleCam.targetTexture				 = rTex;
			scaleCam.Render();

			// The field's capture area is halved by integer division, e.g. Capture_Pos (1001, 600)
			// and Capture_Size (3000, 2000) become (500, 300) and (1500, 1000).
			posX								 = (int)RsFieldTileMgr.Get.Capture_Pos.x;
			posY								 = (int)RsFieldTileMgr.Get.Capture_Pos.y;
			sizeW								 = (int)RsFieldTileMgr.Get.Capture_Size.x;
			sizeH								 = (int)RsFieldTileMgr.Get.Capture_Size.y;
			if(isHalf)
			{
				posX							 = posX/2;
				posY							 = posY/2;
				sizeW							 = sizeW/2;
				sizeH							 = sizeH/2;
			}

			Texture2D tex2D 					 = new Texture2D(sizeW, sizeH, TextureFormat.RGB24, false);
			// ReadPixels copies from the active render texture, so it must point at rTex before
			// the read; it is set back to null afterwards.
			RenderTexture.active 				 = rTex;
			tex2D.ReadPixels(new Rect(posX, posY, sizeW, sizeH), 0, 0);
	        tex2D.Apply();

			Texture2D wm						 = null;
			// With the halved crop Sprite_WatarMark_02 is used, and the watermark is blended into
			// tex2D in place.
			wm									 = isHalf ? textureFromSprite(Sprite_WatarMark_02) : textureFromSprite(Sprite_WatarMark_01);
			if(null != wm)
			{
				tex2D							 = AddWatermark(tex2D, wm);
			}

			captureScreenShot					 = tex2D.EncodeToPNG();
			CaptureSizeX						 = tex2D.width;
			CaptureSizeY						 = tex2D.height;
			// Clearing both references before Release leaves nothing pointing at the freed render
			// texture.
			RenderTexture.active				 = null;
			scaleCam.targetTexture				 = null;
			rTex.Release();
			DestroyImmediate(rTex);
			DestroyImmediate(tex2D);

			if(Application.platform != RuntimePlatform.IPhonePlayer)
			{
				if(Application.platform == RuntimePlatform.Android && false == System.IO.Directory.Exists(SS_Path_Android))
				{
					System.IO.Directory.CreateDirectory(SS_Path_Android);
				}
				File.WriteAllBytes(mPath, captureScreenShot);
			}
		}
		catch(System.Exception ex)
		{
			RsDebug.LogError(this, "OnCaptureTexture : {0}", ex.ToString());
		}

		yield return StartCoroutine(RsUIGlobalCommon.Get._FadeOut(0.1f, Color.white));
		yield return StartCoroutine(RsUIGlobalCommon.Get._FadeIn(0.2f));
		scaleCam.gameObject.SetActive(false);

		if(null != SceenshotGroup)
		{
			SceenshotGroup.SetActive(true);
		}
		if(null != WaterMark)
		{
			WaterMark.SetActive(false);
		}

		try
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				SaveToIOSCameraRoll(captureScreenShot);
			}
			else
			{
				// Same read-back check as OnCaptureTexture2D, with the same catch handling when
				// the file is missing.
				byte[] fileData 				 = File.ReadAllBytes(mPath);
				if(true == File.Exists(mPath) && 0 < fileData.Length)
				{
					RsDebug.Log(eRsDebug.ByTed, "Sucess Capture : " + mPath);
					lastSavePath				 = mPath;
               		OnSaveComplete();

					if(Application.platform == RuntimePlatform.Android)
					{
						RefreshAndroidGallery(mPath);
					}
				}
				else
				{
					if(File.Exists(mPath))
					{
						File.Delete(mPath);
					}
					RsDebug.Log(eRsDebug.ByTed, "Fail Capture : " + mPath);
					lastSavePath				 = string.Empty;
               		OnSaveFail();
				}
			}
		}
		catch(System.Exception ex)
		{
			RsDebug.LogError(this, "OnCaptureTexture : {0}", ex.ToString());
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
		}

		yield return new WaitForEndOfFrame();
	}
	#endregion

	#region Share..
	/// <summary>
	/// Called by both capture coroutines and by RsCaptureReceiver; it shows the success message,
	/// reveals sharing, starts the 7-second balloon timer and closes the wait window.
	/// </summary>
	public void OnSaveComplete()
	{
		RsDebug.Log(eRsDebug.ByTed, "OnSaveComplete");
		RsString.MsgBox(Ref_MessageBox.Capture_Success);

		if(null != Button_Share)
		{
			Button_Share.SetActive(true);
		}

		if(null != Ballon_Share)
		{
			Ballon_Share.SetActive(true);
			ballonShowtime							 = Time.time;
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}

	/// <summary>
	/// Failure counterpart: hides sharing, stops the balloon timer and closes the wait window.
	/// </summary>
	public void OnSaveFail()
	{
		RsDebug.Log(eRsDebug.ByTed, "OnSaveFail");
		RsString.MsgBox(Ref_MessageBox.Capture_Failure);

		if(null != Button_Share)
		{
			Button_Share.SetActive(false);
		}

		if(null != Ballon_Share)
		{
			Ballon_Share.SetActive(false);
            ballonShowtime							 = 0;
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}

	/// <summary>
	/// Resamples source bilinearly: pixel index px maps to u = (px % width) / width and v = (px /
	/// width) / height, e.g. with width 4 and height 4, px 5 gives u 0.25 and v 0.25. Only mip
	/// level 0 is filled.
	/// </summary>
	Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
	{
    	Texture2D result						 = new Texture2D(targetWidth, targetHeight, source.format, true);
    	Color[] rpixels							 = result.GetPixels(0);
    	float incX								 = (1.0f / (float)targetWidth);
   	 	float incY								 = (1.0f / (float)targetHeight);

    	for (int px = 0; px < rpixels.Length; px++) 
		{
        	rpixels[px]							 = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * ((float)Mathf.Floor(px/targetWidth)));
    	}

    	result.SetPixels(rpixels,0);
		result.Apply();
    	return result;
	}

	/// <summary>
	/// Does nothing until a capture has produced bytes; it also dismisses the share balloon.
	/// </summary>
	public void OnTimeLineShare()
	{
		if(null != Ballon_Share && null != captureScreenShot)
		{
			Ballon_Share.SetActive(false);
			ballonShowtime							 = 0;
			RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Field(Ref_GameFeed.FIELD, captureScreenShot, CaptureSizeX, CaptureSizeY);
		}
	}

	/// <summary>
	/// On Android, mnt/sdcard/DCIM/Camera/ loses its trailing slash and joins to
	/// mnt/sdcard/DCIM/Camera/&lt;name&gt;; elsewhere the file goes in the parent folder of
	/// Application.dataPath.
	/// </summary>
	public string GetPathCameraRoll(string filename)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			string rtn								 = SS_Path_Android;
			rtn										 = rtn.Substring(0, rtn.LastIndexOf('/'));
			return Path.Combine(rtn, filename);
		}
	
		string fullPath								 = Application.dataPath;
		fullPath									 = fullPath.Substring(0, fullPath.LastIndexOf('/'));
		return Path.Combine(fullPath, filename);
	}

	/// <summary>
	/// Blends the watermark into the background's lower-right corner, padding pixels from the right
	/// and bottom edges, using the watermark alpha as the lerp weight; originY walks x and originX
	/// walks y. E.g. with a background 1500 wide, a watermark 200 wide and padding 10, columns 1290
	/// to 1489 are blended.
	/// </summary>
	public Texture2D AddWatermark(Texture2D background, Texture2D watermark)
	{
		int x										 = background.width -  padding - watermark.width;
		int y										 = padding;

		for(int originY = x; originY < x + watermark.width; originY++)
		{
			for(int originX = y; originX < y + watermark.height; originX++)
			{
				Color bgColor						 = background.GetPixel(originY, originX);
				Color watermarkColor				 = watermark.GetPixel(originY - x, originX - y);
				Color final_color					 = Color.Lerp(bgColor, watermarkColor, watermarkColor.a / 1.0f);
				background.SetPixel(originY, originX, final_color);
			}
		}
		background.Apply();

		return background;
	}

	/// <summary>
	/// When the sprite rect width differs from its texture width, as in a packed atlas, copies the
	/// sprite's textureRect pixels into a new texture; otherwise returns the sprite's own texture,
	/// which AddWatermark only reads.
	/// </summary>
	public static Texture2D textureFromSprite(Sprite sprite)
	{
		if(sprite.rect.width != sprite.texture.width ){
			Texture2D newText					 = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);

			Color[] newColors					 = sprite.texture.GetPixels((int)sprite.textureRect.x, 
																		        (int)sprite.textureRect.y, 
																			    (int)sprite.textureRect.width, 
																			    (int)sprite.textureRect.height);
			newText.SetPixels(newColors);
			newText.Apply();
			return newText;
		}
		else
			return sprite.texture;
	}

	/// <summary>
	/// Below API level 19 it broadcasts MEDIA_MOUNTED with a file URI; from 19 on, a Java plugin is
	/// given the current activity and asked to scan the file.
	/// </summary>
	void RefreshAndroidGallery(string path)
	{ 
		if(Application.platform == RuntimePlatform.Android)
		{ 
			AndroidJavaClass jclass					 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo					 = jclass.GetStatic<AndroidJavaObject>("currentActivity");

			if(android_sdk_level < 19)
			{
				AndroidJavaClass	jclass2				 = new AndroidJavaClass("android.net.Uri");
				AndroidJavaObject	jo2					 = new AndroidJavaObject("android.content.Intent", "android.intent.action.MEDIA_MOUNTED", jclass2.CallStatic<AndroidJavaObject>("parse", "file://" + path));
				jo.Call("sendBroadcast", jo2);
			}
			else
			{
				AndroidJavaObject scan			 = new AndroidJavaObject("com.pridavel.myhome.galleryrefresh.GalleryRefreshPlugin");
				scan.Call("SetActivity", jo);
				scan.Call("scanFile", path);
			}
		} 
	}

	void SaveToIOSCameraRoll(byte[] data)
	{

	}

	public int GetSDKLevel()
	{
		// Reads Build.VERSION.SDK_INT through JNI, so it works only on Android; OnShowAfter calls
		// it only there.
		AndroidJavaClass jc 					 = new AndroidJavaClass("android.os.Build$VERSION");
		int rtn									 = jc.GetStatic<int>("SDK_INT");
		return rtn; // 10 = 2.3 (GINGERBREAD), 19 = 4.4 (KitKat)
	}

	/// <summary>
	/// Writes with Application.CaptureScreenshot into the documents path and judges success only by
	/// whether the file exists after the 0.1 second wait and the fades; all three platform branches
	/// make the same call.
	/// </summary>
	IEnumerator OnCapture() // 010 //
	{
        System.DateTime dateTimeNow 			= System.DateTime.Now;
		string timeNow 							= dateTimeNow.ToString("yyyyMMddHHmmss");
		string saveFileName 					= string.Format("{0}{1}.png", fileName, timeNow);
		string mPath 							= RsUtil.pathForDocumentsFile(saveFileName);

		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Application.CaptureScreenshot(mPath);
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			Application.CaptureScreenshot(mPath);
		}
		else
		{
			Application.CaptureScreenshot(mPath);
		}

		yield return new WaitForSeconds(0.1f);
		yield return StartCoroutine(RsUIGlobalCommon.Get._FadeOut(0.1f, Color.white));
		yield return StartCoroutine(RsUIGlobalCommon.Get._FadeIn(0.2f));

		if(null != SceenshotGroup)
		{
			SceenshotGroup.SetActive(true);
		}
		if(null != WaterMark)
		{
			WaterMark.SetActive(false);
		}

		if(true == File.Exists(mPath))
		{
			lastSavePath							 = mPath;
			RsString.MsgBox(Ref_MessageBox.Capture_Success);
			if(null != Button_Share)
			{
				Button_Share.SetActive(true);
			}

			if(null != Ballon_Share)
			{
				Ballon_Share.SetActive(true);
				ballonShowtime						 = Time.time;
			}
		}
		else
		{
			lastSavePath							 = string.Empty;
			RsString.MsgBox(Ref_MessageBox.Capture_Failure);
			if(null != Button_Share)
			{
				Button_Share.SetActive(false);
			}

			if(null != Ballon_Share)
			{
				Ballon_Share.SetActive(false);
	            ballonShowtime						 = 0;
			}
		}

		yield return new WaitForEndOfFrame();
	}
	#endregion

}
