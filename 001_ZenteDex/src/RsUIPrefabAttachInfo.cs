/*
 * Describes one UI prefab to spawn under AttachTrans, with a position, angle, scale, depth value
 * and pivot, and tracks the spawned panel and its state. Spawn creates the panel through
 * RsUIGlobalCommon and tags it with an RsUIPrefabAttachRoot that points back here; Despawn unlinks
 * the panel and hands it back. SelfEnable and SelfDisable drive the RsUITweenAnimPlayer components
 * found under the panel. IsSelfDisableTweenFinished lets a caller poll until a disable tween has
 * ended. The panel is held only through a WeakReference.
 */
using UnityEngine;


[System.Serializable]
public class RsUIPrefabAttachInfo
{
    public delegate void _OnUpdate();

    /// <summary>
    /// NonSerialized keeps Unity's serializer from trying to store the delegate.
    /// </summary>
    [System.NonSerialized]
    public RsUIPrefabAttachInfo._OnUpdate   onUpdate;

    public enum eState
    {
        None,
        Spawn,

        DisableTween,

        Despawn,
    }

    public eState               CurrentState            { get; protected set; }

    public GameObject           PrefabObject;
    public Transform            AttachTrans;
    public bool                 ApplyFirstWidgetPivot       = false;

    public int                  AddPanelDepth               = 1;

    public Vector3              Pos                         = new Vector3(0, 0, 0);
    public Vector3              Angle                       = new Vector3(0, 0, 0);
    public Vector3              Scale                       = new Vector3(1, 1, 1);


    public UIWidget.Pivot       Pivot                       = UIWidget.Pivot.Center;


    protected System.WeakReference  mInstanceWeak;
    /// <summary>
    /// The setter builds a new weak reference only when the target changes. It always refreshes
    /// tweenPlayers, including those on inactive children, and assigning null clears them.
    /// </summary>
    public UIPanel                    InstancePanel
    {
        get
        {
            if (mInstanceWeak != null && mInstanceWeak.Target != null)
            {
                return mInstanceWeak.Target as UIPanel;
            }

            return null;
        }

        set
        {
            if(mInstanceWeak == null || mInstanceWeak.Target != value)
            {
                mInstanceWeak = new System.WeakReference(value);
            }

            if (value != null)
            {
                tweenPlayers = value.GetComponentsInChildren<RsUITweenAnimPlayer>(true);
            }
            else
            {
                tweenPlayers = null;
            }
        }
    }

    protected RsUITweenAnimPlayer[]    tweenPlayers;


    public RsUIPrefabAttachInfo()
    {
        CurrentState = RsUIPrefabAttachInfo.eState.None;
    }


    /// <summary>
    /// Runs only in play mode and only while no panel is alive, so repeated calls do not spawn
    /// duplicates. The state becomes Spawn only when spawning succeeded.
    /// </summary>
    public void Spawn()
    {
        if(Application.isPlaying && InstancePanel == null)
        {
            InstancePanel = RsUIGlobalCommon.Get.Spawn_UIPrefab<UIPanel>(
                PrefabObject, AttachTrans, 
                Pos, Angle, Scale,
                AddPanelDepth, ApplyFirstWidgetPivot, Pivot);

            if(InstancePanel != null)
            {
                RsUIPrefabAttachRoot isantiate = InstancePanel.GetComponent<RsUIPrefabAttachRoot>();
                if(isantiate == null)
                {
                    isantiate = InstancePanel.gameObject.AddComponent<RsUIPrefabAttachRoot>();
                }
                // The root component keeps a weak back reference, so the panel can forward disable
                // requests to this info.
                isantiate.AttachInfo = this;

                CurrentState = RsUIPrefabAttachInfo.eState.Spawn;
            }
        }
    }


    /// <summary>
    /// The link and InstancePanel are cleared before the panel is handed back. The state becomes
    /// Despawn even when nothing was spawned.
    /// </summary>
    public void Despawn()
    {
        if(InstancePanel != null)
        {
            Transform panelTransform = InstancePanel.transform;

            RsUIPrefabAttachRoot isantiate = InstancePanel.GetComponent<RsUIPrefabAttachRoot>();
            isantiate.AttachInfo = null;

            InstancePanel = null;
            RsUIGlobalCommon.Get.Despawn_UIPrefab(panelTransform);
        }

        CurrentState = RsUIPrefabAttachInfo.eState.Despawn;
    }

    public void SelfEnable()
    {
        // Spawn does nothing if a panel is already alive, so this either creates the panel or
        // reactivates the existing tween players.
        this.Spawn();

        if (InstancePanel != null && tweenPlayers != null)
        {
            CurrentState = RsUIPrefabAttachInfo.eState.Spawn;

            for (int loop = 0; loop < tweenPlayers.Length; ++loop)
            {
                RsUtil.SetActiveWithTweenPlayer(tweenPlayers[loop].gameObject, true);
            }
        }
    }

    public void SelfDisable()
    {
        if (InstancePanel != null && tweenPlayers != null)
        {
            CurrentState = RsUIPrefabAttachInfo.eState.DisableTween;

            for (int loop = 0; loop < tweenPlayers.Length; ++loop)
            {
                RsUtil.SetActiveWithTweenPlayer(tweenPlayers[loop].gameObject, false);
            }
        }
    }


    /// <summary>
    /// Same as SelfDisable except for the extra arguments passed to SetActiveWithTweenPlayer.
    /// RsUIPrefabAttachRoot.OnDisable uses this variant.
    /// </summary>
    public void SelfDisableInstant()
    {
        if (InstancePanel != null && tweenPlayers != null)
        {
            CurrentState = RsUIPrefabAttachInfo.eState.DisableTween;

            for (int loop = 0; loop < tweenPlayers.Length; ++loop)
            {
                RsUtil.SetActiveWithTweenPlayer(tweenPlayers[loop].gameObject, false, true, false);
            }
        }
    }

    /// <summary>
    /// In DisableTween, returns true once no tween player reports IsSelfTweenEnabled. In Spawn,
    /// returns true when the panel object itself was deactivated. Returns false for None, for
    /// Despawn and when no panel is alive.
    /// </summary>
    public bool IsSelfDisableTweenFinished()
    {
        if (CurrentState == RsUIPrefabAttachInfo.eState.DisableTween)
        {
            if (InstancePanel != null && tweenPlayers != null)
            {
                for (int loop = 0; loop < tweenPlayers.Length; ++loop) 
                {
                    if (tweenPlayers[loop].IsSelfTweenEnabled() == true)
                        return false;
                }

                return true;
            }
        }
        else if (CurrentState == RsUIPrefabAttachInfo.eState.Spawn)
        {
            //프리팹에 강제로 비활성을 시키면 여기서 처리하기...
            if (InstancePanel != null && InstancePanel.gameObject.activeSelf == false)
            {
                return true;
            }
        }

        return false;
    }


}
