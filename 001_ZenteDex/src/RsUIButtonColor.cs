/*
 * Applies a per-state color set to a separate target object, driven by RsUIButton.SetState with
 * the state, the button's tween duration and an instant flag. When UseTweenEffectColor is set and
 * the target has a UILabel, it tweens both the text color and the effect color. Otherwise it
 * tweens only the widget color through TweenColor. The target's components are looked up once, on
 * the first SetState call.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RsUIButtonColor : MonoBehaviour
{
    /// <summary>
    /// Normal and Hover share the same default color, so hovering shows no change until one is
    /// edited; Pressed is darker. Color32 channels become 0–1 floats, so 225 becomes about 0.882.
    /// </summary>
    public Color Target_Normal = new Color32( 225, 200, 150, 255 );
    public Color Target_Hover = new Color32( 225, 200, 150, 255 );
    public Color Target_Pressed = new Color32( 183, 163, 123, 255 );
    public Color Target_Disabled = Color.grey;

    /// <summary>
    /// The effect colors are used only on the label path, which needs UseTweenEffectColor to be
    /// true and the target to have a UILabel.
    /// </summary>
    [RsDisplayAttribute( "UseTweenEffectColor", true, RsDisplayAttribute.eOperatorKind.Equal )]
    public Color Effect_Normal = new Color32( 225, 200, 150, 255 );
    [RsDisplayAttribute( "UseTweenEffectColor", true, RsDisplayAttribute.eOperatorKind.Equal )]
    public Color Effect_Hover = new Color32( 225, 200, 150, 255 );
    [RsDisplayAttribute( "UseTweenEffectColor", true, RsDisplayAttribute.eOperatorKind.Equal )]
    public Color Effect_Pressed = new Color32( 225, 200, 150, 255 );
    [RsDisplayAttribute( "UseTweenEffectColor", true, RsDisplayAttribute.eOperatorKind.Equal )]
    public Color Effect_Disabled = new Color32( 225, 200, 150, 255 );

    /// <summary>
    /// The object whose colors are changed; when it is null, no widget is found and SetState does
    /// nothing.
    /// </summary>
    public GameObject tweenTarget;
    public bool UseTweenEffectColor = false;

    protected bool isInit = false;
    protected UIWidget mWidget;
    protected UILabel mLabel;
    protected Color targetColor;
    protected Color effectColor;
    protected Color Editor_Target_Current = new Color( 0, 0, 0, 0 );
    protected Color Editor_Effect_Current = new Color( 0, 0, 0, 0 );


    void Awake()
    {

    }


    /// <summary>
    /// Runs only once: isInit is set even when tweenTarget is null, so components are read from
    /// whatever tweenTarget holds at the first SetState.
    /// </summary>
    void Init()
    {
        if (isInit == false)
        {
            if (tweenTarget != null)
            {
                mWidget = tweenTarget.GetComponent<UIWidget>();
                mLabel = tweenTarget.GetComponent<UILabel>();
            }

            isInit = true;
        }
    }


    /// <summary>
    /// Returns early when the target has no UIWidget, so neither color path runs for such a target.
    /// </summary>
    public void SetState( UIButtonColor.State state, float duration, bool instant )
    {
        Init();

        if (mWidget == null)
            return;

        //인스펙터 상에서는 바로바로 변경되도록 하기 위한 instant사용
        if (UseTweenEffectColor && mLabel != null)
        {
            //  컬러
            RsUITweenLabelColor tweenColor;
            switch (state)
            {
                case UIButtonColor.State.Hover:
                tweenColor = RsUITweenLabelColor.Begin( tweenTarget, duration, Target_Hover, Effect_Hover );
                break;

                case UIButtonColor.State.Pressed:
                tweenColor = RsUITweenLabelColor.Begin( tweenTarget, duration, Target_Pressed, Effect_Pressed );
                break;

                case UIButtonColor.State.Disabled:
                tweenColor = RsUITweenLabelColor.Begin( tweenTarget, duration, Target_Disabled, Effect_Disabled );
                break;

                default:
                tweenColor = RsUITweenLabelColor.Begin( tweenTarget, duration, Target_Normal, Effect_Normal );
                break;
            }

            // When instant is set, the tween is finished at once by copying its end values and
            // disabling it; if Begin returned null, the label is set directly.
            if (instant)
            {
                if (tweenColor != null)
                {
                    tweenColor.value = tweenColor.to;
                    tweenColor.effectColor = tweenColor.toEffect;
                    tweenColor.enabled = false;
                }
                else
                {
                    switch (state)
                    {
                        case UIButtonColor.State.Hover:
                        mLabel.color = Target_Hover;
                        mLabel.effectColor = Effect_Hover;
                        break;

                        case UIButtonColor.State.Pressed:
                        mLabel.color = Target_Pressed;
                        mLabel.effectColor = Effect_Pressed;
                        break;

                        case UIButtonColor.State.Disabled:
                        mLabel.color = Target_Disabled;
                        mLabel.effectColor = Effect_Disabled;
                        break;

                        default:
                        mLabel.color = Target_Normal;
                        mLabel.effectColor = Effect_Normal;
                        break;
                    }
                }
            }
        }
        else
        {
            // Widget-only path: the same state mapping and instant handling, but only the main
            // color changes.
            TweenColor tweenColor;
            switch (state)
            {
                case UIButtonColor.State.Hover:
                tweenColor = TweenColor.Begin( tweenTarget, duration, Target_Hover );
                break;

                case UIButtonColor.State.Pressed:
                tweenColor = TweenColor.Begin( tweenTarget, duration, Target_Pressed );
                break;

                case UIButtonColor.State.Disabled:
                tweenColor = TweenColor.Begin( tweenTarget, duration, Target_Disabled );
                break;

                default:
                tweenColor = TweenColor.Begin( tweenTarget, duration, Target_Normal );
                break;
            }

            if (instant)
            {
                if (tweenColor != null)
                {
                    tweenColor.value = tweenColor.to;
                    tweenColor.enabled = false;
                }
                else
                {
                    switch (state)
                    {
                        case UIButtonColor.State.Hover:
                        TweenColor.SetColor( tweenTarget, Target_Hover );
                        break;

                        case UIButtonColor.State.Pressed:
                        TweenColor.SetColor( tweenTarget, Target_Pressed );
                        break;

                        case UIButtonColor.State.Disabled:
                        TweenColor.SetColor( tweenTarget, Target_Disabled );
                        break;

                        default:
                        TweenColor.SetColor( tweenTarget, Target_Normal );
                        break;
                    }
                }
            }
        }
    }


    void Update()
    {
    }
}
