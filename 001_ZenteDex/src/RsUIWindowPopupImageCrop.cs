/*
 * Shows a chosen photo in a popup and, on confirm, builds the texture handed to the photo preview
 * window's upload. ShowImageCrop must run first, because it stores the path and texture that
 * confirm reads. Hiding the window drops both the texture reference and the preview, so the next
 * open starts empty.
 */
using UnityEngine;

/// <summary>
/// 프로필 사진 자르기 창. 고른 사진을 보여 주고, 확인하면 잘라서(CropType 0: 가운데 정사각형, 그 밖: 전체)
/// 긴 변을 ResizeType 픽셀 이하로 줄인 뒤(0이면 그대로) 사진 미리보기 창의 올리기로 넘긴다.
/// </summary>
public class RsUIWindowPopupImageCrop : RsUIWindow
{
    public UITexture m_CropTexture;

    private string m_ImgPath;
    private Texture2D m_SourceTexture;
    private int m_CropType = 0;
    private int m_ResizeType = 0;

    public void SetCropType(int cropType)
    {
        m_CropType = cropType;
    }

    public void SetResizeType(int resizeType)
    {
        m_ResizeType = resizeType;
    }

    public void ShowImageCrop(string imgPath, Texture2D tex)
    {
        m_ImgPath = imgPath;
        m_SourceTexture = tex;
        if (m_CropTexture != null)
            m_CropTexture.mainTexture = tex;

        ShowWindow();
    }

    public void OnButton_Confirm()
    {
        // With no texture, as after a hide or before ShowImageCrop, the window closes without
        // uploading anything.
        if (m_SourceTexture == null)
        {
            CloseWindow();
            return;
        }

        Texture2D result = Crop(m_SourceTexture);
        if (m_ResizeType > 0)
        {
            int sizeX = result.width;
            int sizeY = result.height;
            // Both limits are m_ResizeType. The call writes the target size into sizeX and sizeY,
            // and the texture is replaced only when it returns true.
            if (RsAWSMgr.Get.GetResizeValue(result.width, result.height, m_ResizeType, m_ResizeType, ref sizeX, ref sizeY))
                result = RsAWSMgr.Get.ResizeTexture(result, new Vector2(sizeX, sizeY));
        }

        RsUIMode.WindowPhotoPreview.UploadImage(m_ImgPath, result);
        CloseWindow();
    }

    public void OnButton_Cancel()
    {
        CloseWindow();
    }

    protected override void OnHideAfter()
    {
        base.OnHideAfter();

        m_SourceTexture = null;
        if (m_CropTexture != null)
            m_CropTexture.mainTexture = null;
    }

    private Texture2D Crop(Texture2D source)
    {
        // A non-zero crop type or an already square picture returns the source object itself, not
        // a copy.
        if (m_CropType != 0 || source.width == source.height)
            return source;

        int size = Mathf.Min(source.width, source.height);
        Texture2D result = new Texture2D(size, size);
        // Takes the centred square. For 1200x800, size is 800 and the block starts at x = (1200 -
        // 800) / 2 = 200, y = 0. An odd difference rounds down, so 801x800 starts at x = 0.
        result.SetPixels(source.GetPixels((source.width - size) / 2, (source.height - size) / 2, size, size));
        result.Apply();
        return result;
    }
}
