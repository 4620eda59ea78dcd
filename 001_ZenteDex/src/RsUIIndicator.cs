/*
 * Pooled highlight widget that follows a target UIWidget. Each Update copies the target's size to
 * MyWidget, moves it to the target's world center and activates it once it is in place. Init hides
 * MyWidget and stores the target, so the indicator appears only after an Update has positioned it.
 * Clear drops the target, which stops the following. The self-tween methods drive every
 * RsUITweenAnimPlayer in its children and use the longest duration for the requested state.
 */
using UnityEngine;

public class RsUIIndicator : MonoBehaviour, IPoolObject
{
    public UIWidget MyWidget;

    UIWidget TargetWidget;

    public bool IsTargetActive
    {
        get
        {
            // A destroyed target compares equal to null under Unity's overloaded operator, so it
            // counts as inactive.
            if (TargetWidget == null)
                return false;

            return TargetWidget.gameObject.activeInHierarchy;
        }
    }

    public bool IsTargetNull
    {
        get
        {
            return TargetWidget == null ? true : false;
        }
    }

    protected RsUITweenAnimPlayer[] TweenAnimPlayers;

    public void Awake()
    {
        TweenAnimPlayers = this.gameObject.GetComponentsInChildren<RsUITweenAnimPlayer>(true);
    }

    public void Init(UIWidget target, float delay = 0)
    {
        // Stays hidden until Update has moved it onto the new target, so it never flashes at its
        // old place.
        MyWidget.gameObject.SetActive(false);

        TargetWidget = target;
    }

    public void Clear()
    {
        TargetWidget = null;
    }

    public void SetTweenSelfAnimationInstant(RsUITweenAnimPlayer.eTweenSelfState state)
    {
        for (int i = 0; i < TweenAnimPlayers.Length; ++i)
        {
            TweenAnimPlayers[i].SetSelfTweenAnimation(state, true);
        }
    }
    public void SetTweenSelfAnimation(RsUITweenAnimPlayer.eTweenSelfState state)
    {
        float duration = GetTweenSelfDuration(state);

        bool isInstant = false;

        // Loop with no duration falls back to an instant Enable.
        if (duration <= 0.0f && state == RsUITweenAnimPlayer.eTweenSelfState.Loop)
        {
            state = RsUITweenAnimPlayer.eTweenSelfState.Enable;
            isInstant = true;
        }

        for (int i = 0; i < TweenAnimPlayers.Length; ++i)
        {
            TweenAnimPlayers[i].SetSelfTweenAnimation(state, isInstant);
        }

        // When the longest tween is positive, completion is scheduled through Invoke after it;
        // otherwise the handler is called at once.
        if (duration > 0.0f)
        {
            switch (state)
            {
                case RsUITweenAnimPlayer.eTweenSelfState.Enable:
                    Invoke("Invoke_TweenEnableComplete", duration);
                    break;
                case RsUITweenAnimPlayer.eTweenSelfState.Disable:
                    Invoke("Invoke_TweenDisableComplete", duration);
                    break;
            }
        }
        else
        {
            switch (state)
            {
                case RsUITweenAnimPlayer.eTweenSelfState.Enable:
                    Invoke_TweenEnableComplete();
                    break;
                case RsUITweenAnimPlayer.eTweenSelfState.Disable:
                    Invoke_TweenDisableComplete();
                    break;
            }
        }
    }

    /// <summary>
    /// Longest duration among the children for the state, 0 when none.
    /// </summary>
    private float GetTweenSelfDuration(RsUITweenAnimPlayer.eTweenSelfState state)
    {
        float duration = 0;

        for (int i = 0; i < TweenAnimPlayers.Length; ++i)
        {
            duration = Mathf.Max(duration, TweenAnimPlayers[i].GetTweenSelfDuration(state));
        }

        return duration;
    }

    void Invoke_TweenEnableComplete()
    {
    }

    void Invoke_TweenDisableComplete()
    {
    }
    
    public void Update()
    {
        if (TargetWidget != null)
        {
            MyWidget.width = TargetWidget.width;
            MyWidget.height = TargetWidget.height;

            MyWidget.transform.position = TargetWidget.worldCenter;
            // Activates only when the widget sits on the target center and is still inactive, so
            // SetActive runs once per Init.
            if (MyWidget.transform.position == TargetWidget.worldCenter
                && MyWidget.gameObject.activeSelf == false)
            {
                MyWidget.gameObject.SetActive(true);
            }
        }
    }

    public void SetRotation(Quaternion rot)
    {
        MyWidget.transform.rotation = rot;
    }

    public void OnSpawned()
    {
        
    }

    public void OnDespawned()
    {
    }

    public int indicatorKind = 0;
}
