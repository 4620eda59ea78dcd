/*
 * A window with a slider that fills over time while a hold runs. StartTimer shows it and sets a
 * start value and a cooldown. OnUpdateUI adds frame time to the value and shows value divided by
 * coolTime until the value passes coolTime. StopTimer resets the slider and closes the window.
 */
using UnityEngine;

public class RsUIWindowTimerHold : RsUIWindow
{
    public UISlider slider;

    private bool isStart = false;
    private float value = 0.4f;
    private float coolTime = 1f;

    public void StartTimer()
    {
        ShowWindow();

        value = 0.4f;
        coolTime = 1f;
        isStart = true;
    }

    public void StartTimer(float ShowTime, float coolTime)
    {
        ShowWindow();

        this.value = ShowTime;
        this.coolTime = coolTime;
        this.isStart = true;
    }

    public void StopTimer()
    {
        if (isStart == true)
        {
            value = 0.4f;
            slider.value = value;
            isStart = false;
            CloseWindow();
        }
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        if (isStart == true)
        {
            // Example with the defaults: value starts at 0.4 of 1 second, so the slider opens at
            // 0.4 and reaches 1 after about 0.6 s. The check runs before the add, so the last step
            // can leave progress slightly above 1.
            if (coolTime >= value)
            {
                value += Time.deltaTime;

                float progress = value / coolTime;

                slider.value = progress;
            }
        }
    }
}
