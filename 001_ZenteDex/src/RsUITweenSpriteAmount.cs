/*
 * Tweens a UISprite's fill amount linearly from one value to another through
 * RsUtil.SetSpriteAmount, locating the sprite on the first update. Begin configures the tween and,
 * for non-positive durations, sets the final amount at once. Stop disables the tween so the fill
 * stays wherever it currently is.
 */
using UnityEngine;

/// <summary>
/// 스프라이트의 채움 양(fillAmount)을 from에서 to로 바꾸는 트윈.
/// </summary>
public class RsUITweenSpriteAmount : UITweener
{
    public float from = 0f;
    public float to = 1f;

    private UISprite mSprite;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (mSprite == null)
            mSprite = GetComponent<UISprite>();
        RsUtil.SetSpriteAmount(mSprite, Mathf.Lerp(from, to, factor));
    }

    public static RsUITweenSpriteAmount Begin(GameObject go, float duration, float start, float goal)
    {
        RsUITweenSpriteAmount comp = UITweener.Begin<RsUITweenSpriteAmount>(go, duration);
        comp.from = start;
        comp.to = goal;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    /// <summary>
    /// 재생 중인 트윈을 그 자리에서 멈춘다.
    /// </summary>
    public static void Stop(GameObject go)
    {
        if (go == null)
            return;

        RsUITweenSpriteAmount comp = go.GetComponent<RsUITweenSpriteAmount>();
        if (comp != null)
            comp.enabled = false;
    }
}
