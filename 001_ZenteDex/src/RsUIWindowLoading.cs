/*
 * Runs the loading window. It writes progress into the shared CDLoading context and shows loading
 * images chosen for the current loading type. While the window is active, a coroutine rotates
 * through those images. InitByLoadingScene stores the scene type and loading type; later image
 * picks and the character setup on enable rely on them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;


[ContextLink(typeof(CDLoading))]
public class RsUIWindowLoading : RsUIWindow
{
	private     Type_LoadingType    m_loadingType           = Type_LoadingType.Max;
	public      RsUIUrlImageLoader  ImageLoader             = null;
	private     eRsSceneType        m_loadingSceneType;
    private     bool                IsLoadingImageCoroutine = false;
 
    /// <summary>
    /// Takes a fraction, not a percent: 0.42 becomes CurPercent 42 of MaxPercent 100.
    /// </summary>
    public float ProgressValue
    {
        set
        {
            CDLoading.Get.CurPercent = value * 100.0f;
            CDLoading.Get.MaxPercent = 100.0f;
        }
    }

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        RsNetworkTypeChecker.Get.Start();
        SetContext(CDLoading.Get);

        CDLoading.Get.VersionText = string.Format("Version : {0}.{1}", RsBuildVersion.BuildVersion, RsBuildVersion.RevisionNumber);
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        SettingLoadingImage();
    }

	protected override void OnHideBefore()
	{
		base.OnHideBefore();
        IsLoadingImageCoroutine = false;
        // The flag is cleared along with the coroutines so that the next SettingLoadingImage can
        // start a new rotation.
        StopAllCoroutines();
	}

	/// <summary>
	/// Deactivating the GameObject stops its coroutines without going through OnHideBefore, so the
	/// flag must be cleared here too.
	/// </summary>
	private void OnDisable()
	{
		IsLoadingImageCoroutine = false;
	}

    public void InitByLoadingScene(eRsSceneType SceneType, Type_LoadingType loadingType)
    {
        m_loadingSceneType              = SceneType;
        m_loadingType                   = loadingType;
        SettingLoadingImage();
    }

    public void SettingLoadingImage()
    {
        if (ImageLoader != null)
        {
			// An inactive object cannot start coroutines, so only the first image is set and
			// nothing rotates.
			if( !this.gameObject.activeInHierarchy )
			{
				LoadingImage[] loadingImages           = CDLoading.Get.GetRandomImageUrl(m_loadingType);
				if (loadingImages != null && 0 < loadingImages.Length)
				{
					RsUtil.SetProfileImage(loadingImages[0].imageUrl, ImageLoader, null);
				}
			}
			else if (!IsLoadingImageCoroutine)
			{
				LoadingImage[] loadingImages           = CDLoading.Get.GetRandomImageUrl(m_loadingType);
				if (loadingImages != null && 0 < loadingImages.Length)
				{
					for (int i= 0; i < loadingImages.Length; ++i)
					{
                        RsUtil.SetProfileImage(loadingImages[i].imageUrl, ImageLoader, null);
					}
					// Stops any earlier rotation before one starts for the new image set.
					IsLoadingImageCoroutine = false;
					StopAllCoroutines();
                    StartCoroutine(_LoadingImage(loadingImages));
				}
			}
		}
	}
   
    private IEnumerator _LoadingImage(LoadingImage[] images)
    {
        IsLoadingImageCoroutine             = true;

        int cnt                             = 0;
        while (images != null)
        {
           float waitTime = 0;
           if (images[cnt] != null)
           {
               RsUtil.SetProfileImage(images[cnt].imageUrl, ImageLoader, null);
               // Each image stays up for at least one second: a rollingTime of 0.5 still waits 1
               // s.
               waitTime = Mathf.Max(1, images[cnt].rollingTime);
           }

           cnt++;
           // The index wraps, so three images show as 0, 1, 2, 0, and so on until the coroutine is
           // stopped.
           if (images.Length <= cnt)
               cnt = 0;

           // A single image needs no rotation, so the coroutine ends after showing it.
           if (images.Length <= 1)
               yield break;

           // waitTime stays 0 only for a null entry, which is skipped after one frame.
           if (waitTime > 0)
               yield return new WaitForSeconds(waitTime);
           else
               yield return null;
        }
        IsLoadingImageCoroutine             = false;

        yield break;
    }

    /// <summary>
    /// Hides the base OnEnable. It passes the stored scene type to the child character so that the
    /// character matches the loading scene.
    /// </summary>
    public new void OnEnable()
    {
        RsObjectHandler objHandler = gameObject.GetComponentInChildren<RsObjectHandler>();
        if (objHandler != null)
        {
            objHandler.OnEnable();
            if (objHandler.CharObj != null)
            {
                objHandler.CharObj.InitByLoadingScene(m_loadingSceneType);
            }
        } 
    }

}
