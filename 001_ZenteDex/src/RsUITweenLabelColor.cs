/*
 * Tweens a UILabel's text color and effect color together, using the label on the same object or
 * else the first one among its children. Begin reads the label's current colors as the start
 * values, so the tween continues from what is on screen. It snaps to the target when the duration
 * is not positive.
 */
using UnityEngine;

/// <summary>
/// 라벨의 글자색과 효과색(effectColor)을 함께 바꾸는 트윈.
/// </summary>
public class RsUITweenLabelColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;
    public Color fromEffect = Color.black;
    public Color toEffect = Color.black;

    private UILabel mLabel;
    private bool mCached = false;

    private UILabel Label
    {
        get
        {
            if (!mCached)
            {
                // The lookup runs only once, and if no label is found that null is cached too, so
                // every later color write does nothing.
                mCached = true;
                mLabel = GetComponent<UILabel>();
                if (mLabel == null)
                    mLabel = GetComponentInChildren<UILabel>();
            }
            return mLabel;
        }
    }

    public Color value
    {
        // Without a label, reads fall back to white for text and black for the effect.
        get { return (Label != null) ? Label.color : Color.white; }
        set { if (Label != null) Label.color = value; }
    }

    public Color effectColor
    {
        get { return (Label != null) ? Label.effectColor : Color.black; }
        set { if (Label != null) Label.effectColor = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
        effectColor = Color.Lerp(fromEffect, toEffect, factor);
    }

    public static RsUITweenLabelColor Begin(GameObject go, float duration, Color color, Color effect)
    {
        if (go == null)
            return null;

        RsUITweenLabelColor comp = UITweener.Begin<RsUITweenLabelColor>(go, duration);
        // Start colors are captured before any sampling, so they reflect the label's current look.
        comp.from = comp.value;
        comp.fromEffect = comp.effectColor;
        comp.to = color;
        comp.toEffect = effect;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
