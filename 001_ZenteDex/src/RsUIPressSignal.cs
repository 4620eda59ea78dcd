/*
 * Fires the onSignal callbacks again and again, once per SignalSeconds, while the object is held
 * pressed. Enabled instances share a static list, and a press event on one clears the pressed flag
 * of all the others, so only the latest pressed one keeps repeating. Hovering off ends the hold.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 콜백을 특정 초마다 반복적으로 발생시키는 컴포넌트.
/// </summary>
public class RsUIPressSignal : MonoBehaviour
{
    static public RsUIPressSignal current;
    
    /// <summary> 터치 체크. </summary>
    private bool IsPressed = false;
    
    /// <summary> 딜레이 체크용 누적 값. </summary>
    private float ElapsedSeconds = 0.0f;

    /// <summary> 콜백 발생 주기. </summary>
    public float SignalSeconds = 0.5f;

    /// <summary> 콜백 함수 호출. </summary>
    [HideInInspector]
    public List<EventDelegate> onSignal = new List<EventDelegate>();
    
    static public BetterList<RsUIPressSignal> list = new BetterList<RsUIPressSignal>();
    
    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    public void ClearPress()
    {
        IsPressed = false;
    }

    void OnPress(bool pressed)
    {
        current = this;
  
        for (int i = 0; i < list.size; ++i)
        {
            RsUIPressSignal signalObj = list[i];
            
            if (this != signalObj)
            {
                signalObj.ClearPress();
            }
        }
        
        // The timer restarts only on a change from released to pressed, so a repeated pressed=true
        // does not delay the next signal.
        if (!IsPressed && pressed)
        {
            ElapsedSeconds = 0.0f;
        }
        
        IsPressed = pressed;
        
        current = null;
    }
    
    void OnHover(bool isOver)
    {
        if (IsPressed && isOver == false)
        {
            IsPressed = false;
        }
    }
    
#region ExecuteFunc
    void Update()
    {
        if (IsPressed)
        {
            if (SignalSeconds > 0.0f)
            {
                // Subtracting keeps the overshoot: with 0.5 seconds and 0.52 accumulated, 0.02
                // carries over. The check comes before the add, so at most one signal fires per
                // frame.
                if (ElapsedSeconds > SignalSeconds)
                {
                    ElapsedSeconds -= SignalSeconds;

                    current = this;
                    EventDelegate.Execute(onSignal);
                    current = null;
                }
            
                ElapsedSeconds += Time.unscaledDeltaTime;
            }
            else
            {
                // A zero or negative interval never fires and logs this warning on every frame
                // while pressed.
                RsDebug.LogWarning(eRsDebug.UI, this, "RsUIPressSignal [ SignalSeconds less than Zero. !!! !] ");
            }
        }
    }
#endregion
}
