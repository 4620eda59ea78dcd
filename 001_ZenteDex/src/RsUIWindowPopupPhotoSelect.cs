/*
 * Lets the player choose a profile photo from a live webcam preview, the native camera or the
 * native image picker, and each path can end by passing a texture and a name to the image-crop
 * window. Start_WebCam creates a WebCamTexture on m_WebCamTexture and plays it. Confirm_WebCam
 * then captures the panel area through the render camera and destroys the webcam texture. The
 * native paths clear IsPauseToReConnectCheck and subscribe a NativeToolkit callback before
 * launching, and that callback restores the flag and unsubscribes itself.
 */
using UnityEngine;
using System.Collections;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using System.Collections.Generic;

public class RsUIWindowPopupPhotoSelect : RsUIWindow
{
    private string imagePath;

    public UITexture m_WebCamTexture;
    public GameObject m_ConfirmWebCamWidget;
    private WebCamTexture wtex;
    /// <summary>
    /// Index into WebCamTexture.devices for the preview; it is not reset on show or cancel, so a
    /// later start reuses the last chosen device.
    /// </summary>
    private int CurrentWebCamIdx = 0;

    protected override void OnShowAfter()
    {
        // Both webcam widgets start hidden on every show; only Start_WebCam turns them on.
        RsUtil.SetActive(this.m_WebCamTexture, false);
        RsUtil.SetActive(this.m_ConfirmWebCamWidget, false);

        base.OnShowAfter();
    }

    public void
    
        ShowPhotoSelect()
    {
        ShowWindow();
    }

    public void OnButton_WebCam_Start()
    {
        StartCoroutine(Start_WebCam());
    }

    IEnumerator
        Start_WebCam()
    {
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam | UserAuthorization.Microphone);

        if (Application.HasUserAuthorization(UserAuthorization.WebCam | UserAuthorization.Microphone))
        {
            RsDebug.Log(eRsDebug.ByIxvatec, string.Format("OnButton_WebCam_Start() WebCamTexture.devices.Length :{0}", WebCamTexture.devices.Length));

            if (WebCamTexture.devices.Length < 1)
            {
                RsDebug.Log(eRsDebug.ByIxvatec, string.Format("OnButton_WebCam_Start() WebCamTexture.devices.Length is Empty"));
            }
            else
            {
                foreach(WebCamDevice webcam in WebCamTexture.devices)
                {
                    RsDebug.Log(eRsDebug.ByIxvatec, string.Format("WebCamTexture.devices name : {0}, isFrontFacing : {1}", webcam.name, webcam.isFrontFacing));
                }

                RsUtil.SetActive(this.m_WebCamTexture, true);
                RsUtil.SetActive(this.m_ConfirmWebCamWidget, true);

                // A new texture is created on every start, bound to the device at
                // CurrentWebCamIdx, for example the second device after one Change.
                wtex = new WebCamTexture();
                wtex.deviceName = WebCamTexture.devices[CurrentWebCamIdx].name;

                RsDebug.Log(eRsDebug.ByIxvatec, "Create WebCam");
                this.m_WebCamTexture.material.mainTexture = wtex;
                RsDebug.Log(eRsDebug.ByIxvatec, "Set WebCam");
                wtex.Play();
                RsDebug.Log(eRsDebug.ByIxvatec, "Play WebCam");
            }
        }
        else
        {
            RsDebug.Log(eRsDebug.ByIxvatec, string.Format("Start_WebCam() Application.RequestUserAuthorization(UserAuthorization.WebCam) Failed"));
        }

        yield return null;
    }

    public void OnButton_WebCam_Confirm()
    {
        StartCoroutine(Confirm_WebCam());
    }

    public void OnButton_WebCam_Change()
    {
        if (WebCamTexture.devices.Length > 1)
        {
            // Toggles only between the first two devices: 0 becomes 1 and 1 becomes 0, so with
            // three cameras the third is never chosen.
            CurrentWebCamIdx = CurrentWebCamIdx == 0 ? 1 : 0;


            string message = string.Format("OnButton_WebCam_Change() ChangeWebCamIdx : {0}, name : {1}, isFrontFacing : {2}", CurrentWebCamIdx, WebCamTexture.devices[CurrentWebCamIdx].name, WebCamTexture.devices[CurrentWebCamIdx].isFrontFacing);
            RsDebug.Log(eRsDebug.ByIxvatec, message);

            // The device name is swapped while the texture is stopped, then playback restarts on
            // the new device.
            wtex.Stop();
            wtex.deviceName = WebCamTexture.devices[CurrentWebCamIdx].name;
            wtex.Play();     
        }
    }

    System.Collections.IEnumerator
        Confirm_WebCam()
    {
        // The confirm widget is hidden before waiting for the end of the frame, so the capture
        // that follows comes from a frame rendered without it.
        RsUtil.SetActive(this.m_ConfirmWebCamWidget, false);

        yield return new WaitForEndOfFrame();

        Rect Source = new Rect(0, 0, this.basePanel.width, this.basePanel.height);
        Texture2D newTex = RsUIRenderCamMgr.Get.GetRenderTexture(Source);

        // The webcam is stopped and its texture destroyed whether or not the capture succeeded.
        wtex.Stop();
        GameObject.Destroy(wtex);

        if (newTex != null)
        {
            RsUIMode.WindowImageCrop.ShowImageCrop("TextureByWebCam", newTex);
        }
        else
        {
            RsDebug.Log(eRsDebug.ByIxvatec, string.Format("Confirm_WebCam() Texture is Null!"));
        }

        CloseWindow();

        yield return null;
    }

    public void OnButton_WebCam_Cancel()
    {
        RsUtil.SetActive(this.m_WebCamTexture, false);
        RsUtil.SetActive(this.m_ConfirmWebCamWidget, false);

        if (wtex != null)
        {
            wtex.Stop();
            GameObject.Destroy(wtex);
            wtex = null;
        }
    }

    public void OnButton_Camera()
    {
        // Cleared before handing control to the native camera; OnImageLoadByCamera sets it back to
        // true.
        RsPlatformMgr.Get.IsPauseToReConnectCheck = false;
        RsDebug.Log(eRsDebug.ByIxvatec, "OnButton_Camera Android");
        NativeToolkit.OnCameraShotComplete += OnImageLoadByCamera;
        NativeToolkit.TakeCameraShot();
        CloseWindow();
    }

    void OnImageLoadByPicked(Texture2D tex, string imgPath)
    {
        RsPlatformMgr.Get.IsPauseToReConnectCheck = true;
        RsDebug.Log(eRsDebug.ByIxvatec, "OnImageLoadByPicked Image Location : " + imgPath);

        imagePath = imgPath;
        // Unsubscribes before the null check, so a pick that returns no texture still leaves no
        // handler attached.
        NativeToolkit.OnImagePicked -= OnImageLoadByPicked;

        if (tex == null)
        {
            Debug.Log("Texture2D is null!");
            return;
        }

        RsUIMode.WindowImageCrop.ShowImageCrop(imgPath, tex);
    }

    void OnImageLoadByCamera(Texture2D tex, string imgPath)
    {
        RsPlatformMgr.Get.IsPauseToReConnectCheck = true;
        RsDebug.Log(eRsDebug.ByIxvatec, "OnImageLoadByCamera Image Location : " + imgPath);
        imagePath = imgPath;
        NativeToolkit.OnCameraShotComplete -= OnImageLoadByCamera;

        // A path equal to "Cancelled" means the shot was abandoned, and nothing is shown.
        if (imgPath == "Cancelled")
            return;

        if (tex == null)
        {
            Debug.Log("Texture2D is null!");
            return;
        }

        RsUIMode.WindowImageCrop.ShowImageCrop(imgPath, tex);
    }

    /// <summary>
    /// Handles a finished shot like OnImageLoadByCamera but does not touch the NativeToolkit event,
    /// and a texture wider or taller than 4096 pixels is replaced by a fresh load from imgPath,
    /// e.g. 5000x3000 is reloaded while 4096x4096 is passed on as is.
    /// </summary>
    void OnImageLoadByCameraShot(Texture2D tex, string imgPath)
    {
        RsPlatformMgr.Get.IsPauseToReConnectCheck = true;
        RsDebug.Log(eRsDebug.ByIxvatec, "OnImageLoadByCamera Image Location : " + imgPath);
        imagePath = imgPath;

        if (imgPath == "Cancelled")
            return;

        if (tex == null)
        {
            Debug.Log("Texture2D is null!");
            return;
        }

        if (tex.width > 4096 || tex.height > 4096)
        {
            RsUIMode.WindowImageCrop.ShowImageCrop(imgPath, LoadImageFromFile(imgPath));
        }
        else
        {
            RsUIMode.WindowImageCrop.ShowImageCrop(imgPath, tex);
        }
    }

    /// <summary>
    /// 이미지 파일을 읽어서 Texture2D로 변환합니다.
    /// </summary>
    /// <param name="path">이미지 파일 경로</param>
    /// <returns>Texture2D 형식.</returns>
    public static Texture2D LoadImageFromFile(string path)
    {
        Texture2D tex;
        byte[] bits;

        // The 128x128 size is only a starting point, because LoadImage resizes the texture to the
        // decoded image.
        tex = new Texture2D(128, 128, TextureFormat.RGB24, true);                   // 텍스쳐 생성
        bits = System.IO.File.ReadAllBytes(path);             // 파일로부터 바이트 배열 읽기
        tex.LoadImage(bits);                                 // tex에 텍스쳐 로드
        tex.Apply(true);

        return tex;
    }

    public void ProcessByAfterUpload(bool IsSuccess)
    {
        if (IsSuccess == false)
        {
            RsString.MsgBox(Ref_MessageBox.Profile_Upload_Failure, null);
        }
    }

    public void OnButton_SignUpPhoto()
    {
        // Only asks for the storage permission and closes; the picker itself is opened by
        // SignUpPhoto.
        RsPlatformMgr.Get.CheckPermission("android.permission.READ_EXTERNAL_STORAGE");
        CloseWindow();
    }

    public void SignUpPhoto()
    {
        RsDebug.Log(eRsDebug.ByIxvatec, "OnButton_SignUpPhoto Android");

        RsPlatformMgr.Get.IsPauseToReConnectCheck = false;
        // Mirrors the camera path: the reconnect check stays off until OnImageLoadByPicked runs
        // and removes this subscription.
        NativeToolkit.OnImagePicked += OnImageLoadByPicked;
        NativeToolkit.PickImage();
    }

    public void OnButton_Close()
    {
        CloseWindow();
    }
}
