/*
 * Moves an object along a cubic Bezier curve whose four points come from an
 * RsUITweenTransformData. The points are resolved again on every update. The data's worldSpacePos
 * flag decides both how the points are resolved and whether world or local position is written.
 * Begin takes the duration from the data and can finish instantly.
 */
using UnityEngine;

/// <summary>
/// RsUITweenTransformData를 따라 시작점에서 끝점까지 3차 베지어 곡선으로 이동하는 트윈.
/// </summary>
public class RsUITweenTransform : UITweener
{
    public RsUITweenTransformData data = new RsUITweenTransformData();

    protected override void OnUpdate(float factor, bool isFinished)
    {
        Vector3 p0 = data.mFrom.GetPosition(data.worldSpacePos);
        Vector3 p1 = data.mBezierControl0.GetPosition(data.worldSpacePos);
        Vector3 p2 = data.mBezierControl1.GetPosition(data.worldSpacePos);
        Vector3 p3 = data.mTo.GetPosition(data.worldSpacePos);

        float u = 1f - factor;
        // Same cubic weighting as the other Bezier tween: factor 0 gives p0, factor 1 gives p3,
        // and at 0.5 the weights are 0.125, 0.375, 0.375 and 0.125.
        Vector3 pos = (u * u * u) * p0 + (3f * u * u * factor) * p1 + (3f * u * factor * factor) * p2 + (factor * factor * factor) * p3;

        if (data.worldSpacePos)
            transform.position = pos;
        else
            transform.localPosition = pos;
    }

    public void Play()
    {
        PlayForward();
    }

    public static RsUITweenTransform Begin(GameObject go, RsUITweenTransformData tweenData, bool instant = false)
    {
        RsUITweenTransform comp = UITweener.Begin<RsUITweenTransform>(go, tweenData.Duration);
        comp.data = tweenData;

        // Instant requests and zero or negative durations sample the end position and leave the
        // tween disabled.
        if (instant || tweenData.Duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
