/*
 * Serializable pair of a duration in seconds and an AnimationCurve whose default keys form a
 * straight ramp from (0,0) to (1,1).
 */
using System;

using UnityEngine;

[System.Serializable]
public class RsCurveParam 
{
    public float Seconds;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0) });
    
    public RsCurveParam()
    {
        this.Seconds = 0.0f;
    }

    public RsCurveParam(float seconds)
    {
        this.Seconds = seconds;
    }
}
