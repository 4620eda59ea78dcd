/*
 * Moves an object along a cubic Bezier curve as the tween factor goes from 0 to 1. Positions are
 * written either as local position or, in ToUI mode, by converting each point through
 * RsCamera.FieldPos_To_UIPos into world UI coordinates. Begin attaches or reuses the tween on a
 * GameObject, sets the four points and the mode, and snaps to the end when the duration is zero or
 * less.
 */
using UnityEngine;

/// <summary>
/// 시작점, 제어점 두 개, 끝점으로 된 3차 베지어 곡선을 따라 이동하는 트윈.
/// ToUI는 필드 좌표로 받은 점을 UI 좌표로 바꿔서 이동한다.
/// </summary>
public class RsUITweenBezierMove : UITweener
{
    public enum ePosType
    {
        Local,
        ToUI,
    }

    public Vector2 start;
    public Vector2 control0;
    public Vector2 control1;
    public Vector2 end;
    public ePosType posType = ePosType.Local;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        float u = 1f - factor;
        // Bernstein weights: at factor 0 the result is start and at 1 it is end. At 0.5 the four
        // weights are 0.125, 0.375, 0.375 and 0.125.
        Vector2 pos = (u * u * u) * start + (3f * u * u * factor) * control0 + (3f * u * factor * factor) * control1 + (factor * factor * factor) * end;

        if (posType == ePosType.ToUI)
        {
            Vector3 uiPos = RsCamera.FieldPos_To_UIPos(new Vector3(pos.x, pos.y, 0f), true);
            // Keeps the object's current z, so only x and y follow the curve.
            uiPos.z = transform.position.z;
            transform.position = uiPos;
        }
        else
        {
            transform.localPosition = new Vector3(pos.x, pos.y, transform.localPosition.z);
        }
    }

    public static RsUITweenBezierMove Begin(GameObject go, float duration, Vector2 start, Vector2 control0, Vector2 control1, Vector2 end, ePosType posType)
    {
        RsUITweenBezierMove comp = UITweener.Begin<RsUITweenBezierMove>(go, duration);
        comp.start = start;
        comp.control0 = control0;
        comp.control1 = control1;
        comp.end = end;
        comp.posType = posType;

        // A zero or negative duration jumps straight to the end point and leaves the tween
        // disabled.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
