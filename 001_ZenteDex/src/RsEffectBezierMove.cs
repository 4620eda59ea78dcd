/*
 * Holds a cubic Bezier path plus three effect slots (start, loop and end). InitPos builds the four
 * curve points, and Begin then hands them, cast to 2D, to a UI tween on the loop effect's
 * GameObject, so InitPos must run before Begin. Assigning any effect slot despawns the effect it
 * replaces. DespawnAllEffect releases all three slots.
 */
using UnityEngine;

//=============================================
// - Effect Bezier Curve Move
//=============================================
public class RsEffectBezierMove
{
    public Vector3 startPos = new Vector3();
    public Vector3 middlePos0 = new Vector3();
    public Vector3 middlePos1 = new Vector3();
    public Vector3 endPos = new Vector3();

	RsEffectControl m_fmStart;
    RsEffectControl m_fmLoop;
    RsEffectControl m_fmEnd;

    public float elapsedTime;
    public int CurrentMoveCount = 0;
    public int TotalMoveCount = 0;

    public RsEffectControl Effect_Start
    {
        set
        {
            if (m_fmStart != null)
            {
                RsEffect.DeSpawnEffectCtrl(ref m_fmStart, true);
            }
            m_fmStart = value;
        }
        get { return m_fmStart;  }
    }

    public RsEffectControl Effect_Loop
    {
        set
        {
            if (m_fmLoop != null)
            {
                RsEffect.DeSpawnEffectCtrl(ref m_fmLoop, true);
            }
            m_fmLoop = value;
        }
        get { return m_fmLoop; }
    }

    public RsEffectControl Effect_End
    {
        set
        {
            if (m_fmEnd != null)
            {
                RsEffect.DeSpawnEffectCtrl(ref m_fmEnd, true);
            }
            m_fmEnd = value;
        }
        get { return m_fmEnd; }
    }

    public void InitPos(Vector3 from, Vector3 to, float control0_Pos, float control0_Height, float control1_Pos, float control1_Height, bool depthIsZero = true)
    {
        startPos = from;
        endPos = to;

        // Zeroing z puts both ends in the XY plane.
        if(depthIsZero)
        {
            startPos.z = 0f;
            endPos.z = 0f;
        }

        Vector3 targetVec = endPos - startPos;

		float magnitude = targetVec.magnitude;

		// Crossing +Z with the path direction gives its in-plane perpendicular. If start equals
		// end, the direction is zero, so both control points fall on the start point.
		Vector3 cross = Vector3.Cross( new Vector3(0, 0, 1), targetVec.normalized);
		cross.z = 0f;
		cross.Normalize();

		// Scaling the perpendicular by the path length makes each height a fraction of the
		// start-to-end distance.
		cross *= magnitude;

		// For example, from (0,0) to (10,0) with control0_Pos 0.25 and control0_Height 0.5, the
		// perpendicular is (0,10), giving middlePos0 (2.5,5).
		middlePos0 = Vector3.Lerp(startPos, endPos, control0_Pos) + cross * control0_Height;
		middlePos1 = Vector3.Lerp(startPos, endPos, control1_Pos) + cross * control1_Height;
    }

    public RsUITweenBezierMove Begin(float duration)
    {
		// With no loop effect there is nothing to animate, so the method returns null.
		if( Effect_Loop != null )
		{
			return RsUITweenBezierMove.Begin(Effect_Loop.gameObject, duration, (Vector2)startPos, (Vector2)middlePos0, (Vector2)middlePos1, (Vector2)endPos, RsUITweenBezierMove.ePosType.ToUI);
		}
		return null;
    }

    public void DespawnAllEffect()
    {
        RsEffect.DeSpawnEffectCtrl(ref m_fmStart, false);
        RsEffect.DeSpawnEffectCtrl(ref m_fmLoop, false);
        RsEffect.DeSpawnEffectCtrl(ref m_fmEnd, false);
    }
};
