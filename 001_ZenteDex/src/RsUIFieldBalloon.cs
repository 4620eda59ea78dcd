/*
 * Pooled balloon icon in the field, tagged with a kind and a unique key that go back to the
 * caller's click and tween-complete callbacks. Init stores the kind, the key and the callbacks,
 * and OnClick forwards the click. SetTweenSelfAnimation plays the self tweens of the
 * RsUITweenAnimPlayers found in Awake, then fires the enable or disable callback after the longest
 * tween has finished. OnSpawned rewinds looping tweens, and OnDespawned clears the click callback
 * and resets the kind to Max.
 */
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;

public class RsUIFieldBalloon : NguiDataContext, IPoolObject
{
    public delegate void _OnClick(Ref_BalloonIconType kind, long uniqueKey);
    public delegate void _OnTweenDisableComplete(Ref_BalloonIconType kind, long uniqueKey);
    public delegate void _OnTweenEnableComplete(Ref_BalloonIconType kind, long uniqueKey);

    /// <summary>
    /// Gives each renderer in DepthOrderList the layer and consecutive orders starting at depth,
    /// and advances depth past them so the caller can keep numbering. For example, depth 10 with
    /// three renderers uses 10, 11 and 12 and leaves depth at 13.
    /// </summary>
    public void SetSpriteDepth(string sortinglayerName, ref int depth)
    {
        foreach (Renderer r in DepthOrderList)
        {
            r.sortingLayerName = sortinglayerName;
            r.sortingOrder = depth++;
        }
    }
    public void SetIconImage(string name)
    {
        // Both icon sprites are optional; each one that is present gets the same name.
        if (IconTk2dSprite != null)
        {
            IconTk2dSprite.SetSprite(name, "dummy_item_icon");
        }

        if (IconNguiSprite != null)
        {
            IconNguiSprite.spriteName = name;
        }
    }

    public void Awake()
    {
        // Includes inactive children, so players under hidden objects are also driven by the tween
        // methods.
        TweenAnimPlayers = this.gameObject.GetComponentsInChildren<RsUITweenAnimPlayer>(true);
    }

    public void Init(
        Ref_BalloonIconType kind, 
        long uniqueKey, 
        _OnClick onClick, 
        _OnTweenEnableComplete onTweenEnabled = null, 
        _OnTweenDisableComplete onTweenDisabled = null,
        bool effectOn = false)
    {
        // Every callback receives this kind and key, so they must be set before clicks or tween
        // completions happen.
        Kind = kind;
        UniqueKey = uniqueKey;

        OnClickFunc = onClick;
        OnTweenEnableComplete = onTweenEnabled;
        OnTweenDisableComplete = onTweenDisabled;
    }

    public virtual void OnSpawned()
    {
        UITweener[] ut = this.gameObject.GetComponentsInChildren<UITweener>();

        foreach (UITweener a in ut)
        {
            // Only looping and ping-pong tweens are rewound, so a reused balloon doesn't resume a
            // loop where it was left when despawned.
            if (a.style == UITweener.Style.Loop || a.style == UITweener.Style.PingPong)
            {
                a.ResetToBeginning();
            }
        }
    }

    public virtual void OnDespawned()
    {
        OnClickFunc = null;
        // Max marks the balloon as unassigned. The key and the tween callbacks are left as they
        // were.
        Kind = Ref_BalloonIconType.Max;
    }

    public virtual void OnClick()
    {
        if (OnClickFunc != null)
            OnClickFunc(Kind, UniqueKey);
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
        // Drops any completion still pending from an earlier call, so only the latest requested
        // state reports completion.
        CancelInvoke();

        float duration = GetTweenSelfDuration(state);

        bool isInstant = false;

        // A Loop request with no duration is applied as an instant Enable, which then reports
        // enable completion at once below.
        if (duration <= 0.0f && state == RsUITweenAnimPlayer.eTweenSelfState.Loop)
        {
            state = RsUITweenAnimPlayer.eTweenSelfState.Enable;
            isInstant = true;
        }

        for (int i = 0; i < TweenAnimPlayers.Length; ++i)
        {
            TweenAnimPlayers[i].SetSelfTweenAnimation(state, isInstant);
        }

        // With a positive duration the callback is scheduled by method name through Invoke;
        // otherwise it runs immediately. A Loop state with a duration schedules no callback.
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
    /// Longest duration among all players for the state, or 0 with no players. For example, 0.3 and
    /// 0.5 give 0.5.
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
        if (OnTweenEnableComplete != null)
        {
            OnTweenEnableComplete(Kind, UniqueKey);
        }
    }

    void Invoke_TweenDisableComplete()
    {
        if (OnTweenDisableComplete != null)
        {
            OnTweenDisableComplete(Kind, UniqueKey);
        }
    }


    _OnClick OnClickFunc;
    _OnTweenEnableComplete OnTweenEnableComplete;
    _OnTweenDisableComplete OnTweenDisableComplete;
	

    /// <summary>
    /// Max until Init assigns a real kind.
    /// </summary>
    Ref_BalloonIconType Kind = Ref_BalloonIconType.Max;
    public Ref_BalloonIconType CurrentKind { get { return Kind; } }

    long UniqueKey = 0;
    public long CurrentUniqueKey { get { return UniqueKey; } }

    public tk2dBaseSprite IconTk2dSprite;
    public UISprite IconNguiSprite;
    public UI2DSprite IconProfileSprite;

    public List<Renderer> DepthOrderList = new List<Renderer>();

    protected RsUITweenAnimPlayer[] TweenAnimPlayers;
}
