/*
 * Lazily creates and caches one window from a prefab. The first GetWindow call instantiates
 * PrefabObject, moves it to the camera's layer, attaches its window component to the camera and
 * hides it. Later calls return the cached window cast to the requested type, which is null if the
 * type differs.
 */
using UnityEngine;

[System.Serializable]
public class RsUIWindowPrefab
{
	public GameObject	PrefabObject;
    
    protected GameObject mInstanceObject;
    protected RsUIWindow mWindow;
    
    public TWindow GetWindow<TWindow>(Camera targetCamera)
        where TWindow : RsUIWindow
    {
        if(mWindow != null)
        {
            return mWindow as TWindow;
        }

        if(mInstanceObject == null)
        {
            mInstanceObject = RsUtil.PrefabToGameObject(PrefabObject);
            RsUtil.SetLayerRecursively(mInstanceObject, targetCamera.gameObject.layer);
        }

        if(mInstanceObject != null && mWindow == null)
        {
            mWindow = mInstanceObject.GetComponent<TWindow>();
            if(mWindow != null)
            {
                mWindow.AttachToCamera(targetCamera);
                mWindow.HideForAccess();
            }
        }

        return mWindow as TWindow;
    }
}
