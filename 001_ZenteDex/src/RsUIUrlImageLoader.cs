/*
 * Shows an image fetched by URL on a UITexture, or on the first material of a Renderer when no
 * UITexture is set, and swaps between the image and a placeholder group while no texture is
 * present. SetProfileImage and SetTimelineFieldImage record the current URL, unregister this
 * loader under the old URL and register it under the new one with the shared
 * RsUrlImageLoadManager. SetProfileTexture applies a texture, resizes timeline images to their
 * aspect ratio, and fires a one-shot finish callback. The current URL, the image type and the
 * pending callback are shared state between these calls.
 */
using System;
using UnityEngine;

public class RsUIUrlImageLoader : MonoBehaviour
{
    public delegate void _OnLoadFinish(Texture2D tex);
    /// <summary>
    /// One-shot callback: SetProfileImage stores it, and SetProfileTexture invokes and clears it
    /// when events are enabled.
    /// </summary>
    _OnLoadFinish OnLoadFinish = null;

    public UITexture		    m_UITexture;
    public GameObject           m_DefaultDrawGroup;

    [System.NonSerialized]
    public string			    m_TestProfileURL;

    enum eUrlImageType
    {
        Profile,
        TimelineField,
    }
    /// <summary>
    /// Set by the last Set...Image call; only TimelineField makes SetProfileTexture resize the
    /// widget height and raise OnReAlign.
    /// </summary>
    eUrlImageType UrlImageType = eUrlImageType.Profile;

    public _OnReAlign OnReAlign = null;
    public delegate void _OnReAlign();


    string m_ProfileImageURL = string.Empty;
	string ProfileImageURL
    {
        get 
        {
            return m_ProfileImageURL; 
        }
        set
        {
            m_ProfileImageURL = value;
        }
    }

    void Awake()
    {
        // The test URL is applied before the UITexture fallback lookup below, so the placeholder
        // reset inside it only sees a UITexture assigned in the inspector.
        if (!string.IsNullOrEmpty(m_TestProfileURL))
        {
            SetProfileImage(m_TestProfileURL, true);
        }
        if (m_UITexture == null)
        {
            m_UITexture = gameObject.GetComponent<UITexture>();
        }
    }

    public void SetProfileImage(string ImageURL, bool waitIsNull, _OnLoadFinish onFinish = null)
    {
        UrlImageType = eUrlImageType.Profile;

        OnLoadFinish = onFinish;

        // Only a changed URL clears the image and moves the registration; the same URL is still
        // re-registered below.
        if (ProfileImageURL != ImageURL)
        {
            if (waitIsNull)
            {
                // Passing false keeps the onFinish callback just stored from firing with a null
                // texture.
                SetProfileTexture(null, false);
            }
            
            RsUrlImageLoadManager.Get.UnRegisterUILoader(ProfileImageURL, this);

            ProfileImageURL = ImageURL;
        }
        if (!string.IsNullOrEmpty(ProfileImageURL))
        {
		    RsUrlImageLoadManager.Get.RegisterUILoader(ProfileImageURL, this);
        }
    }

    /// <summary>
    /// 정의에 있는 값에 프로필 텍스쳐 값을 할당
    /// </summary>
    /// <param name="IsEventExecute">타겟 이벤트 실행 여부</param>
    public void SetProfileTexture(Texture2D tex, bool IsEventExecute = true)
    {
        // A null texture shows the placeholder group and hides the texture; a real texture does
        // the opposite.
        RsUtil.SetActive(m_DefaultDrawGroup, tex == null ? true : false);
        RsUtil.SetActive(m_UITexture, tex != null ? true : false);


        if (m_UITexture != null)
        {
            // 외부에서 SetProfileImage를 통해서 texture를 변경 시킨 경우.
			m_UITexture.mainTexture = tex;  
        }
        else
        {
            // ObjectRendering으로 Element를 그리는 경우.
            // Profile이라는 패치가 아니라
            // Renderer값을 통해서 값이 할당 되는 형태로..
            Renderer ren = gameObject.GetComponent<Renderer>();
            if (ren != null)
            {
                if (ren.materials != null && ren.materials.Length > 0)
                {
                    ren.materials[0].mainTexture = tex;
                }
            }
        }

        // 타임라인 필드(메시지 int 텍스쳐)는 높이값을 폭에 맞게 비율을 맞춰준다.
        if (UrlImageType == eUrlImageType.TimelineField)
        {
            UIWidget ui_widget = gameObject.GetComponent<UIWidget>();
            if (ui_widget != null)
            {
                if(tex != null)
                    ui_widget.height = (int)((float)ui_widget.width / (float)tex.width * tex.height);
            }
            if (OnReAlign != null)
            {
                OnReAlign();
            }
        }

        if (OnLoadFinish != null && IsEventExecute)
        {
            OnLoadFinish(tex);
            OnLoadFinish = null;
            // After the callback, a null texture also unregisters this loader from the current
            // URL, passing true as the extra argument.
            if ((null == tex))
            {
                RsUrlImageLoadManager.Get.UnRegisterUILoader(ProfileImageURL, this, true);
            }
        }
    }

    /// <summary>
    /// 인스펙터를 통해서만 코드를 실행시킬 수 있습니다.
    /// </summary>
    [ContextMenu("TestProfileURL")]
    void TestProfileURL()
    {
        SetProfileImage(m_TestProfileURL, true);
    }

    public void SetTimelineFieldImage(string ImageURL, bool reSize)
    {
        UrlImageType = eUrlImageType.TimelineField;

        if (ProfileImageURL != ImageURL)
        {
            // Passing true means a callback still pending from an earlier SetProfileImage call
            // fires here with null and unregisters under the old URL; OnReAlign also fires because
            // the type is already TimelineField.
            SetProfileTexture(null, true);
            RsUrlImageLoadManager.Get.UnRegisterUILoader(ProfileImageURL, this);
            ProfileImageURL = ImageURL;
        }
        if (!string.IsNullOrEmpty(ProfileImageURL))
        {
            RsUrlImageLoadManager.Get.RegisterUILoader(ProfileImageURL, this);
        }
    }
}

public class RsUIUrlImageLoaderField : RsUIUrlImageLoader
{
    public UIWidget m_Widget;
}
