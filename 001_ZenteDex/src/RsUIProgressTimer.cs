/*
 * Counts down MaxTime seconds on a progress bar and an optional label once StartTimer is called.
 * Each Update advances delta by deltaTime / MaxTime and sets the bar to Lerp(1, 0, delta). When
 * delta reaches 1, StopTimer resets the bar to full. The label starts at MaxTime - 1 and drops by
 * one each time more than a second of Time.time has passed.
 */
using UnityEngine;

public class RsUIProgressTimer : MonoBehaviour
{
	public float MaxTime;
    public UIProgressBar progressBar;
    public UILabel progressText;

    private bool isStart = false;
    private float time;
    private float delta;
    private float rate;

    //[필수] 시작과 동시에 카운트 1로 시작.
    private float textTime = 0;
    private float timerCount = 1;

    /// <summary>
    /// Starts the timer.
    /// </summary>
    public bool StartTimer()
    {
        if (progressText != null)
        {
            progressText.text = ((int)MaxTime - 1) + string.Empty;
        }

        this.textTime = Time.time;
        isStart = true;
        timerCount = 1;
        delta = 0f;

        return isStart;
    }

    /// <summary>
    /// Stop the timer.
    /// </summary>
    public bool StopTimer()
    {
        isStart = false;
        progressBar.value = 1.0f;
        
        return isStart;
    }

    void Update()
    {
        if (isStart)
        {
            /// progress Bar update code.
		    rate = 1.0f / MaxTime;
		    time += Time.deltaTime;

		    if (delta < 1)
            {
				// Example with MaxTime 5: delta grows by 0.2 per second, so the bar is at 0.6
				// after 2 seconds and empty after 5. Meanwhile the label goes 4, 3, 2, 1, 0.
				delta += rate * Time.deltaTime;
                progressBar.value = Mathf.Lerp(1, 0, delta);

                //1초간격으로 숫자 변경
                if (progressText != null && (Time.time - this.textTime) > 1f)
                {
                    this.textTime = Time.time;
                    timerCount++;
                    progressText.text = (int)(MaxTime - timerCount) + string.Empty;
                }
            }
            else
            {
                StopTimer();
            }
        }
    }
}
