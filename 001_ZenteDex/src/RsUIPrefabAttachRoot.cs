/*
 * Sits on a spawned panel and forwards disable requests to the RsUIPrefabAttachInfo that spawned
 * it, holding that info only weakly. With no info linked, SelfDisable simply deactivates the
 * GameObject.
 */
using UnityEngine;


public class RsUIPrefabAttachRoot : MonoBehaviour {

    private System.WeakReference mWeakAttachInfo;

    public RsUIPrefabAttachInfo AttachInfo
    {
        get
        {
            if (mWeakAttachInfo != null && mWeakAttachInfo.Target != null)
            {
                return mWeakAttachInfo.Target as RsUIPrefabAttachInfo;
            }

            return null;
        }

        set
        {
            if(mWeakAttachInfo == null || mWeakAttachInfo.Target != value)
            {
                mWeakAttachInfo = new System.WeakReference(value);
            }
        }
    }

    public void SelfDisable()
    {
        if (AttachInfo != null)
        {
            AttachInfo.SelfDisable();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unity calls OnDisable when this object or a parent is deactivated, so switching the panel
    /// off directly still puts the linked info into its disable state.
    /// </summary>
    public void OnDisable()
    {
        if (AttachInfo != null)
        {
            AttachInfo.SelfDisableInstant();
        }
    }

    public void OnDespawn()
    {
        AttachInfo = null;
    }

}
