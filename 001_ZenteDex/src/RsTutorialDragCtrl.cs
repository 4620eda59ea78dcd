using UnityEngine;

public class RsTutorialDragCtrl : MonoBehaviour
{
    private Vector3 targetPos;
    private float duration;

    private bool isStart = false;
    private float startTime;

    /* -------------------------------------------------------------------------
        MoveTo
    ------------------------------------------------------------------------- */
    public void MoveTo(Vector3 targetPos, float duration)
    {
        this.targetPos = targetPos;
        this.duration = duration;
        isStart = true;
        startTime = Time.time;
    }

    void Update()
    {
        if (isStart)
        {
            // The per-frame move is targetPos × duration × deltaTime, so targetPos works as a
            // direction and speed rather than a destination; for example, (1,0,0) over 2 s moves
            // about 4 units.
            transform.Translate(targetPos * duration * Time.deltaTime);

            // Movement stops once more than duration seconds have passed since MoveTo.
            if (Time.time > (startTime + duration))
            {
                isStart = false;
            }
        }
    }
}
