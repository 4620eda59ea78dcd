/*
 * Tracks the download of one image URL and delivers the result to everyone who asked for it.
 * Waiters are either callbacks on an event or UI loaders held by instance ID. While the state is
 * None or Downloading they are queued, and once it is Complete or Failed they are answered at once
 * with the texture or null. OnLoadFinished turns a finished WWW request into a texture or null and
 * passes it to OnSettingTexture. That method records the state, notifies every queued waiter and,
 * on success, hands the texture to the manager's disk cache.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RsImageUrlLoadInfo
{
    /// <summary>
    /// None until a download starts; once Complete or Failed, any waiter added later is answered
    /// immediately instead of being queued.
    /// </summary>
    public enum eState
    {
        None = 0,
        Downloading,
        Complete,
        Failed,
    }

    public delegate void _OnLoadFinish( RsImageUrlLoadInfo info );

    public event _OnLoadFinish OnEvent_LoadFinish;

    public string ProfileImageURL;
    public Texture2D ImageTex;
    public int TryCount;

    private eState m_CurrentState;
    public eState CurrentState
    {
        get { return m_CurrentState; }
        set { m_CurrentState = value; }
    }
    /// <summary>
    /// Keyed by Unity instance ID, so registering the same loader twice keeps a single entry.
    /// </summary>
    public Dictionary<int, RsUIUrlImageLoader> UILoaderDic = new Dictionary<int, RsUIUrlImageLoader>();

    public RsImageUrlLoadInfo( string imageUrl )
    {
        ProfileImageURL = imageUrl;
    }
                    
    public void AddFunc(_OnLoadFinish func)
    {
        switch (CurrentState)
        {
            case eState.None:
            case eState.Downloading:
                OnEvent_LoadFinish += func;
                break;
            case eState.Complete:
                func(this);
                break;
            case eState.Failed:
                // Failure is reported as null rather than this record, so a callback cannot tell
                // from its argument which URL failed.
                func(null);
                break;
        }
    }

    public bool AddLoader( RsUIUrlImageLoader loader )
    {
        switch (CurrentState)
        {
            case eState.None:
            case eState.Downloading:
                if (!UILoaderDic.ContainsKey(loader.GetInstanceID()))
                {
                    UILoaderDic.Add(loader.GetInstanceID(), loader);
                }
                break;
            case eState.Complete:
                loader.SetProfileTexture(ImageTex, true );
                break;
            case eState.Failed:
                loader.SetProfileTexture(null, true);
                break;
        }
        return false;
    }

    /// <summary>
    /// Returns true only while the loader is still queued; a successful finish clears the
    /// dictionary, so removing afterwards returns false.
    /// </summary>
    public bool RemoveLoader(RsUIUrlImageLoader loader)
    {
        if (UILoaderDic.ContainsKey(loader.GetInstanceID()))
        {
            UILoaderDic.Remove(loader.GetInstanceID());
            return true;
        }
        return false;
    }

    public void OnLoadFinished(WWW wwwPhoto)
    {
        // The request counts as successful only with no error text and a texture; a null request
        // is treated as a failure.
        if (wwwPhoto != null && wwwPhoto.error == null && wwwPhoto.texture != null )
        {
            OnSettingTexture(wwwPhoto.texture);
        }
        else
        {
            Debug.LogWarning(string.Format( "LoadProfileImage failed!!! url={0}, error={1}", wwwPhoto != null ? wwwPhoto.url : ProfileImageURL, wwwPhoto != null ? wwwPhoto.error : "null WWW" ));
            OnSettingTexture(null);
        }
    }

    /// <summary>
    /// The event is cleared after firing, so each callback runs at most once. On failure, callbacks
    /// receive null and the loader dictionary is kept.
    /// </summary>
    public void OnSettingTexture(Texture2D tex)
    {
        ImageTex = tex;

        if (tex != null)
        {
            CurrentState = eState.Complete;

            // Loaders are called from a copy, so the dictionary can change during
            // SetProfileTexture without breaking the loop; destroyed Unity loaders compare equal
            // to null and are skipped.
            var array = UILoaderDic.Values.ToList();
            foreach( var loader in array)
            {
                if (loader == null )
                    continue;

                loader.SetProfileTexture(tex, true);
            }
            UILoaderDic.Clear();
            if (OnEvent_LoadFinish != null)
            {
                OnEvent_LoadFinish(this);
                OnEvent_LoadFinish = null;
            }

            // 이미지 캐싱 Manager에 추가
            RsUrlImageLoadManager.Get.AddCashingImage(ProfileImageURL, tex);
        }
        else
        {
            CurrentState = eState.Failed;

            var array = UILoaderDic.Values.ToList();
            foreach (var loader in array)
            {
                if (loader == null)
                    continue;

                loader.SetProfileTexture(null, true);
            }
            if (OnEvent_LoadFinish != null)
            {
                OnEvent_LoadFinish(null);
                OnEvent_LoadFinish = null;
            }
        }

    }
}
