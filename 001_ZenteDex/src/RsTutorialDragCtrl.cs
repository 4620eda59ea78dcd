/*
 * Moves its object in a straight line from its current position to a target over a set time;
 * MoveTo starts the move and Update advances it.
 */
using UnityEngine;

public class RsTutorialDragCtrl : MonoBehaviour
{
    private Vector3 targetPos;
    private float duration;

    private bool isStart = false;
    private float startTime;
    private Vector3 startPos;

    /* -------------------------------------------------------------------------
        MoveTo
    ------------------------------------------------------------------------- */
    public void MoveTo(Vector3 targetPos, float duration)
    {
        this.targetPos = targetPos;
        this.duration = duration;
        isStart = true;
        startTime = Time.time;
        startPos = transform.position;
    }

    void Update()
    {
        if (isStart)
        {
            // The position is interpolated from where MoveTo started to targetPos over duration
            // seconds, so targetPos is the destination.
            transform.position = Vector3.Lerp(startPos, targetPos, (Time.time - startTime) / duration);

            // Example: after MoveTo at time 10 with duration 2, the object is halfway at time 11;
            // past 12 it snaps to the target and stops updating.
            if (Time.time > (startTime + duration))
            {
                transform.position = targetPos;
                isStart = false;
            }
        }
    }
}
