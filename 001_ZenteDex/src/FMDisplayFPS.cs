/*
 * Counts frames in windows of just over one second since level load and writes the count to the
 * UILabel on the same object when each window closes.
 */
using UnityEngine;

public class FMDisplayFPS : MonoBehaviour


{
    private float timeA;

    public int fps = 0;

    public int lastFPS;

    UILabel laFps;

    void Start()
    {
        this.timeA = Time.timeSinceLevelLoad;

        this.laFps = this.GetComponent<UILabel>();

        this.laFps.text = "FPS : 0";
    }

    public void InitTime()
    {
        this.timeA = Time.timeSinceLevelLoad;
    }

    void Update()
    {
        if (Time.timeSinceLevelLoad - this.timeA <= 1)
        {

            this.fps++;

        }
        else
        {
            // Adds the frame that closes the window, so 59 counted frames plus this one shows 60.
            this.lastFPS = this.fps + 1;

            this.timeA = Time.timeSinceLevelLoad;

            this.fps = 0;

            this.laFps.text = string.Format("FPS : {0}", this.lastFPS);
        }
    }


}
