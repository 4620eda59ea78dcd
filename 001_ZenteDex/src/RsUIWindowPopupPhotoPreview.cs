/*
 * Shows a full-size profile photo in a popup, either from a local texture or from a URL, and
 * drives uploading, changing, deleting and choosing the main profile photo. SetPreviewUrl starts a
 * load whose callback sets IsFinish and ResultTexture, and WaitSetProfileUrl polls IsFinish each
 * frame behind the packet wait window. Upload paths run as coroutines that send images through
 * RsAWSMgr. The UpdateBy methods take the resulting slot index or URL and write it to the user's
 * profile data, CDPopupProfile, the room top bar, the player character's balloon and, in some
 * cases, open timeline windows. The two network kinds reach the same requests but apply their
 * results through separate UpdateBy methods.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using System.Collections;
using System;
using System.IO;
using Object = UnityEngine.Object;

[ContextLink(typeof(CDPopupProfile))]
public class RsUIWindowPopupPhotoPreview : RsUIWindow
{
	/// <summary>
	/// Shows images loaded from a URL; ShowPhotoPreview clears its texture so an old URL image does
	/// not stay visible over a local one.
	/// </summary>
	public RsUIUrlImageLoader m_UrlLoader;
	public UITexture image;
	
	Texture2D CurrentTex = null;
	/// <summary>
	/// Temporary PNG paths set only by SaveImageByEditor. File.Exists returns false for a null
	/// path, so DeleteTempImage does nothing before they are set.
	/// </summary>
	string SavePath;
	string SaveThumbnailPath;
	string imgPath = string.Empty;

	/// <summary>
	/// When set, the left and right buttons page through a friend's photos instead of the player's
	/// own slots.
	/// </summary>
	bool IsFriendPopUp = false;

	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}

	/// <summary>
	/// Last URL passed to SetPreviewUrl. The client-side update methods use it to set the room top
	/// image and to check whether the deleted photo was the main one.
	/// </summary>
	string CurrentUrl = string.Empty;

	protected override void OnHideAfter()
	{
		base.OnHideAfter();
		DeleteTempImage();
		IsFriendPopUp = false;
		CDPopupProfile.Get.IsShowPreviewButton = true;
	}

	/// <summary>
	/// Unity calls this on quit, so temporary files are also removed when the app exits while the
	/// popup is open.
	/// </summary>
	public void OnApplicationQuit()
	{
		DeleteTempImage();
	}

	void DeleteTempImage()
	{
		if (File.Exists(SavePath))
		{
			File.Delete(SavePath);
		}

		if (File.Exists(SaveThumbnailPath))
		{
			File.Delete(SaveThumbnailPath);
		}
	}

	/// <summary>
	/// The window is shown before the load starts, and the coroutine then keeps the wait window up
	/// until OnFinishProfileLoader runs.
	/// </summary>
	public void ShowFriendPhotoPreview(string Url)
	{
		CDPopupProfile.Get.IsShowPreviewButton = false;

		IsFriendPopUp = true;

		ShowWindow();
		SetPreviewUrl(Url);

		StartCoroutine(WaitSetProfileUrl());
	}

	/// <summary>
	/// A null tex leaves the previous image texture in place. SaveImageByMobile later reads
	/// image.mainTexture and the stored imgPath.
	/// </summary>
	public void ShowPhotoPreview(string imgPath, Texture2D tex, bool IsShowWindow = true)
	{
		CDPopupProfile.Get.IsShowPreviewButton = true;

		IsFriendPopUp = false;

		if (null != m_UrlLoader)
		{
			m_UrlLoader.m_UITexture.mainTexture = null;
		}

		this.imgPath = imgPath;
		CurrentTex = tex;

		if (null != image && null != tex)
		{
			image.mainTexture = tex;
		}

		SetContext(CDPopupProfile.Get);
		
		if (IsShowWindow)
			ShowWindow();
	}


	/// <summary>
	/// Handshake between SetPreviewUrl, OnFinishProfileLoader and WaitSetProfileUrl.
	/// </summary>
	bool IsFinish = false;
	Texture2D ResultTexture = null;

	public  void SetPreviewUrl(string Url)
	{
		CurrentUrl = Url;

		if (null != m_UrlLoader)
		{
			bool isCached = true;
			if (Url != null)
			{
				// Only URLs starting with "http" are treated as uncached; a null URL keeps
				// isCached true.
				isCached = !Url.StartsWith("http");
			}
            ResultTexture = null;
			// Reset before the load so a finished earlier load cannot end the next wait early.
			IsFinish = false;
            RsUtil.SetProfileImage(Url, m_UrlLoader, null, false, isCached, OnFinishProfileLoader, true);
		}

		SetContext(CDPopupProfile.Get);
	}
	
	/// <summary>
	/// Both network kinds send the same request for the current slot; any other kind sends nothing.
	/// </summary>
	public void OnButton_SetMainProfile()
	{
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			RsTask.Get.Request(RsRequest._SetMainProfileUrl(CDPopupProfile.Get.CurrentSlotIdx));
		}
		else if (RsNetwork.Get.Kind == eRsNetworkKind.Client)
		{
			RsTask.Get.Request(RsRequest._SetMainProfileUrl(CDPopupProfile.Get.CurrentSlotIdx));
		}
	}

	/// <summary>
	/// Stores the new main URL, then pushes it to the popup context, room top, character balloon
	/// and any open timeline windows, and finally shows a confirmation.
	/// </summary>
	public void UpdateBySetMainProfileUrlByValrinor(string MainProfileUrl)
	{
		RsGlobalUserMgr.Get.MyData.Profile.SetMainProfileUrl(MainProfileUrl);
		CDPopupProfile.Get.SetMainProfileUrl(RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx);
		RsUIMode.WindowRoomTop.SetProfileImageToUrl(RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl);
		RsObjectHandler.GetUniqueRoomChar(RsObjectHandler.eDisplay.MyChar).OuterBallon.SetProfileIcon(RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl);

		if (RsUIMode.WindowTimelineMain.IsShowWindow)
		{
			RsUIMode.WindowTimelineMain.UpdateMyProfileUrl(MainProfileUrl);
		}
		if (RsUIMode.WindowTimelinePost.IsShowWindow)
		{
			RsUIMode.WindowTimelinePost.UpdateMyProfileUrl(MainProfileUrl);
		}

		if (RsUIMode.WindowTimelineHashTagResult.IsShowWindow)
		{
			RsUIMode.WindowTimelineHashTagResult.UpdateMyProfileUrl(MainProfileUrl);
		}

		RsString.MsgBox(Ref_MessageBox.Profile_Image_Change);
	}

	/// <summary>
	/// Sets the main index directly, and the room top shows CurrentUrl, the photo being previewed;
	/// timeline windows are not updated here.
	/// </summary>
	public void UpdateBySetMainProfileUrlByClient(int Idx)
	{
		RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx = Idx;
		CDPopupProfile.Get.SetMainProfileUrl(RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx);
		RsUIMode.WindowRoomTop.SetProfileImageToUrl(CurrentUrl);
		RsObjectHandler.GetUniqueRoomChar(RsObjectHandler.eDisplay.MyChar).OuterBallon.SetProfileIcon(RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl);

		RsString.MsgBox(Ref_MessageBox.Profile_Image_Change);
	}


	public void OnButton_DeletePicture()
	{
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			RsTask.Get.Request(RsRequest._DeleteProfileUrl(CDPopupProfile.Get.CurrentSlotIdx));
		}
		else if (RsNetwork.Get.Kind == eRsNetworkKind.Client)
		{
			RsTask.Get.Request(RsRequest._DeleteProfileUrl(CDPopupProfile.Get.CurrentSlotIdx));
		}
	}

	/// <summary>
	/// An index of 0 means no main photo remains: the main URL and slot are cleared and the window
	/// closes. Otherwise the slot is cleared, the main photo moves to the given index and the
	/// window stays open.
	/// </summary>
	public void UpdateByDeleteUrlByValrinor(int CurrentMainProfileUrlIdx)
	{
		if (CurrentMainProfileUrlIdx == 0)
		{
			RsGlobalUserMgr.Get.MyData.Profile.SetMainProfileUrl(null);
			RsUIMode.WindowRoomTop.SetProfileImageToUrl(null);
			RsGlobalUserMgr.Get.MyData.Profile.SetProfileUrlByIdx(CDPopupProfile.Get.CurrentSlotIdx, null);
			CDPopupProfile.Get.SetMainProfileUrl(RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx);
			RsObjectHandler.GetUniqueRoomChar(RsObjectHandler.eDisplay.MyChar).OuterBallon.SetProfileIcon(RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl);

			RsString.MsgBox(Ref_MessageBox.Profile_Image_Delete);

			CloseWindow();
		}
		else
		{
			RsGlobalUserMgr.Get.MyData.Profile.SetProfileUrlByIdx(CDPopupProfile.Get.CurrentSlotIdx, null);
			RsGlobalUserMgr.Get.MyData.Profile.ChangeMainProfileUrlByIdx(CurrentMainProfileUrlIdx);
			RsUIMode.WindowRoomTop.SetProfileImageToUrl(RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl);
			CDPopupProfile.Get.SetMainProfileUrl(RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx);
			RsObjectHandler.GetUniqueRoomChar(RsObjectHandler.eDisplay.MyChar).OuterBallon.SetProfileIcon(RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl);

			RsString.MsgBox(Ref_MessageBox.Profile_Image_Delete);
		}
	}

	public void UpdateByDeleteUrlByClient(int Idx)
	{
		// The slot is set to an empty string here, where the other network kind's path sets it to
		// null.
		RsGlobalUserMgr.Get.MyData.Profile.SetProfileUrlByIdx(Idx, string.Empty);

		// If the removed photo was the main one, the main index falls back to 0 and the room top
		// image is cleared.
		if (CDEditMode.Get.MainProfileUrl == CurrentUrl)
		{
			RsUIMode.WindowRoomTop.SetProfileImageToUrl(null);

			RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx = 0;
			CDPopupProfile.Get.SetMainProfileUrl(RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx);
			RsObjectHandler.GetUniqueRoomChar(RsObjectHandler.eDisplay.MyChar).OuterBallon.SetProfileIcon(RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl);
		}


		RsUIMode.WindowProfile.SetProfileUrl();
		CDPopupProfile.Get.SetProfileEnable();

		RsString.MsgBox(Ref_MessageBox.Profile_Image_Delete);

		CloseWindow();
	}

	/// <summary>
	/// ShowPhotoPreview must run first, since the upload coroutine reads image.mainTexture and
	/// imgPath.
	/// </summary>
	public void UploadImage(string imgPath, Texture2D tex)
	{
		ShowPhotoPreview(imgPath, tex);

		StartCoroutine(UploadImageProcessByMobile());
	}

	IEnumerator UploadImageProcessByMobile()
	{
		RsDebug.Log(eRsDebug.ByIxvatec, "UploadImageProcessByMobile 1");

		bool IsMain = false;
		// The upload becomes the main photo when the current slot is already main or the profile
		// has no photo URLs yet.
		if (CDPopupProfile.Get.CurrentSlotIdx == RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx || RsGlobalUserMgr.Get.MyData.Profile.IsEmptyProfileUrl)
		{
			IsMain = true;
		}

		yield return StartCoroutine(SaveImageByMobile(IsMain));

		// Only failure is handled here, after the upload has finished.
		if (RsAWSMgr.Get.IsCurrentProcessSuccess == false)
		{
			RsDebug.Log(eRsDebug.ByIxvatec, "UploadImageProcessByMobile Fail");

			DeleteTempImage();
	
			this.CloseWindow();
			RsUIMode.WindowPhotoSelect.ProcessByAfterUpload(false);
		}
		// 성공했으면, UploadSuccess 이벤트에서 유니티 이미지캐시를 날리고, SetProfileUrl에서 설정
		yield return null;
	}




	/// <summary>
	/// Sends the displayed texture to RsAWSMgr for the current slot, marking it as main or not.
	/// </summary>
	public IEnumerator SaveImageByMobile(bool IsMain)
	{
		RsDebug.Log(eRsDebug.ByIxvatec, "UploadImageProcessByMobile 2");

		// On bad input this logs an error and stops before image.mainTexture is used below.
		if (null == image || null == image.mainTexture || string.IsNullOrEmpty(imgPath))
		{
			RsDebug.LogError("RsUIWindowPopupPhotoPreview.SaveImageByMobile() is Error!");
			yield break;
		}

		Texture2D profileTexture = image.mainTexture as Texture2D;

		yield return RsAWSMgr.Get.PostProfileImage(profileTexture, CDPopupProfile.Get.CurrentSlotIdx, IsMain);
		// 여기까지 처리되면, 이벤트 함수로 넘어갑니다

		yield return null;
	}

	/// <summary>
	/// Passing nulls resets the popup state and shows the window without replacing the image
	/// texture.
	/// </summary>
	public void UploadImage(string UploadUrl)
	{
		ShowPhotoPreview(null, null);
		StartCoroutine(UploadImageProcessByEditor(UploadUrl));
	}

	/// <summary>
	/// Loads the URL and waits. If a texture arrived, the loader's texture goes to the crop window;
	/// either way this popup closes.
	/// </summary>
	IEnumerator UploadImageProcessByEditor(string UploadUrl)
	{
		SetPreviewUrl(UploadUrl);

		yield return StartCoroutine(WaitSetProfileUrl());

		if (null != ResultTexture)
		{
			Texture2D profileTexture = m_UrlLoader.m_UITexture.mainTexture as Texture2D;
			RsUIMode.WindowImageCrop.ShowImageCrop(null, profileTexture);
			CloseWindow();
		}
		else
		{
			RsString.MsgBox(Ref_MessageBox.Profile_Upload_Failure);
			CloseWindow();
		}
	}

	void OnFinishProfileLoader(Texture2D tex)
	{
		IsFinish = true;
		ResultTexture = tex;
	}

	/// <summary>
	/// Yields one frame at a time until OnFinishProfileLoader sets IsFinish, then hides the wait
	/// window.
	/// </summary>
	IEnumerator WaitSetProfileUrl()
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
		while (false == IsFinish)
		{
			yield return null;
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
		yield return null;
	}

	/// <summary>
	/// Writes the loaded texture as a full PNG and a 100x100 thumbnail to the working directory. It
	/// then uploads both in order after CheckS3Info and requests the profile URL change with both
	/// names and paths. The files stay on disk until DeleteTempImage runs.
	/// </summary>
	public IEnumerator SaveImageByEditor(bool IsMain)
	{			
		string filePath = string.Format("{0}{1}", System.Environment.CurrentDirectory, @"\");

		string fileName = MakeUniqueFileName();
		// With a base name N, the files are N.png and N_thumb.png.
		string SaveFileName = string.Format(fileName + "{0}", ".png");
		string SaveThumbnailFileName = string.Format(fileName + "{0}", "_thumb.png");

		SavePath = string.Format("{0}{1}", filePath, SaveFileName);
		SaveThumbnailPath = string.Format("{0}{1}", filePath, SaveThumbnailFileName);

		Texture2D _Texture2d = m_UrlLoader.m_UITexture.mainTexture as Texture2D;
		using (FileStream fs = File.Create(SavePath))
		{
			byte[] data = _Texture2d.EncodeToPNG();
			fs.Write(data, 0, data.Length);
		}

		using (FileStream fs = File.Create(SaveThumbnailPath))
		{
			Texture2D _ResizeTexture = RsAWSMgr.Get.ResizeTexture(_Texture2d, new Vector2(100, 100));
			byte[] data = _ResizeTexture.EncodeToPNG();
			// The resized texture is destroyed once its PNG bytes are taken.
			DestroyImmediate(_ResizeTexture);
			fs.Write(data, 0, data.Length);
		}

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
		yield return StartCoroutine(RsAWSMgr.Get.CheckS3Info());
		yield return StartCoroutine(RsAWSMgr.Get.PostImage(SaveFileName, SavePath));
		yield return StartCoroutine(RsAWSMgr.Get.PostImage(SaveThumbnailFileName, SaveThumbnailPath));

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);

		RsTask.Get.Request(RsRequest._SetProfileUrl(CDPopupProfile.Get.CurrentSlotIdx, IsMain, SaveFileName, SaveThumbnailFileName, SavePath, SaveThumbnailPath));
		yield return null;
	}

	public IEnumerator SaveImageByEditorHttp(bool IsMain)
	{
		Texture2D _Texture2d = m_UrlLoader.m_UITexture.mainTexture as Texture2D;

		yield return StartCoroutine(RsAWSMgr.Get.PostProfileImageHttpPut(_Texture2d, CDPopupProfile.Get.CurrentSlotIdx, IsMain));

		yield return null;
	}

	/// <summary>
	/// The user ID's hash code plus a new GUID. The hash can be negative, so the name may begin
	/// with '-'.
	/// </summary>
	string MakeUniqueFileName()
	{
		return string.Format("{0}{1}", RsNetwork.Get.UserID.GetHashCode().ToString(), Guid.NewGuid().ToString());
	}

	/// <summary>
	/// The URL is stored in the slot; it also becomes the main photo when the slot is already main
	/// or IsMain is set. The preview then reloads from the stored slot URL, and the temporary files
	/// are deleted.
	/// </summary>
	public void UpdateByChangeUrl(int Idx, string Url, bool IsMain = false)
	{
		CDPopupProfile.Get.IsShowPreviewButton = true;

		IsFriendPopUp = false;

		RsGlobalUserMgr.Get.MyData.Profile.SetProfileUrlByIdx(Idx, Url);
		if (CDPopupProfile.Get.MainProfileUrlIdx == Idx || IsMain)
		{
			RsGlobalUserMgr.Get.MyData.Profile.SetMainProfileUrl(Url);
			RsUIMode.WindowRoomTop.SetProfileImageToUrl(RsGlobalUserMgr.Get.MyData.Profile.GetProfileUrlByIdx(Idx));
			CDPopupProfile.Get.SetMainProfileUrl(RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrlIdx);
			RsObjectHandler.GetUniqueRoomChar(RsObjectHandler.eDisplay.MyChar).OuterBallon.SetProfileIcon(RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl);

			if (RsUIMode.WindowTimelineMain.IsShowWindow)
			{
				RsUIMode.WindowTimelineMain.UpdateMyProfileUrl(Url);
			}
			if (RsUIMode.WindowTimelinePost.IsShowWindow)
			{
				RsUIMode.WindowTimelinePost.UpdateMyProfileUrl(Url);
			}

			if (RsUIMode.WindowTimelineHashTagResult.IsShowWindow)
			{
				RsUIMode.WindowTimelineHashTagResult.UpdateMyProfileUrl(Url);
			}
		}

		SetPreviewUrl(RsGlobalUserMgr.Get.MyData.Profile.GetProfileUrlByIdx(Idx));
		RsUIMode.WindowProfile.SetProfileUrl();
		CDPopupProfile.Get.SetProfileEnable();
		DeleteTempImage();
	}

	/// <summary>
	/// Valrinor opens photo selection and closes this popup; Client sends a profile URL request
	/// with empty names and paths.
	/// </summary>
	public void OnButton_ChangePicture()
	{
		if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			RsUIMode.WindowPhotoSelect.ShowPhotoSelect();
			CloseWindow();
			return;
		}
		else if (RsNetwork.Get.Kind == eRsNetworkKind.Client)
		{
			RsTask.Get.Request(RsRequest._SetProfileUrl(CDPopupProfile.Get.CurrentSlotIdx, false, string.Empty, string.Empty, string.Empty, string.Empty));
			return;
		}		
	}

	/// <summary>
	/// For a friend's photos this pages the friend window; otherwise it moves the profile slot
	/// index back by one.
	/// </summary>
	public void OnButton_MoveLeft()
	{
		if (IsFriendPopUp)
		{
			RsUIMode.WindowFriendProfile.MoveProfileFriendButton(false);
			return;
		}

		CDPopupProfile.Get.MoveProfileUrlIdx(-1);
	}

	/// <summary>
	/// Same as OnButton_MoveLeft, moving forward by one.
	/// </summary>
	public void OnButton_MoveRight()
	{
		if (IsFriendPopUp)
		{
			RsUIMode.WindowFriendProfile.MoveProfileFriendButton(true);
			return;
		}

		CDPopupProfile.Get.MoveProfileUrlIdx(1);
	}


}
