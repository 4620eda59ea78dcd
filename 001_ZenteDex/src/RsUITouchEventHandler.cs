/*
 * Turns press and release notifications into a short-touch callback and a long-touch callback,
 * optionally showing a shared timer UI while the button is held. OnPress records when the press
 * started and, on release, fires the short-touch callback only if the long-touch threshold was
 * never crossed. Update polls CheckTouch every frame, which compares the elapsed hold time against
 * the timer and long-touch thresholds. InitTouchEvent must supply the callbacks first; with
 * neither callback set, polling does nothing.
 */
using UnityEngine;

public class RsUITouchEventHandler : MonoBehaviour 
{
	#region DEFINE CONST
	private const float DEFAULT_SHOWTIMERUI_DURATION = 0.5f;
	private const float DEFAULT_LONGTOUCH_RECOGNITION_DURATION = 1f;
	private const bool DEFAULT_CONSISTENTLY_LONGTOUCH_EVENT_RECOGNITION = true;
	private const float DEFAULT_CONSISTENTLY_LONGTOUCH_CALL_DELAY = 0.1f;
	#endregion

	public delegate void _TouchEventFunc();
	public delegate void _LongTouchEventFunc();

	private _TouchEventFunc TouchEventFunc;
	private _LongTouchEventFunc LongTouchEventFunc;

	//TOUCH PROPERTY //
	//TimerUI를 보여주는 시간
	private float ShowTimerUI_Duration = DEFAULT_SHOWTIMERUI_DURATION;
	//LongTouchEvent를 인식하는 시간
	private float LongTouch_Duration = DEFAULT_LONGTOUCH_RECOGNITION_DURATION;
	private bool Consistently_LongTouchEvent = DEFAULT_CONSISTENTLY_LONGTOUCH_EVENT_RECOGNITION;
	//연속되는 LongTouchEvent를 호출시 얼마나 딜레이 시킬지..
	private float Consistently_Call_Delay = DEFAULT_CONSISTENTLY_LONGTOUCH_CALL_DELAY;
	private bool UseTouchEvent;
	private bool UseLongTouchEvent;
	//EVENT STATUS//
	private bool IsTouchNow;
	/// <summary>
	/// Set once a hold crosses LongTouch_Duration; IsTouchNow is cleared at the same moment, which
	/// keeps the release from also firing the short-touch callback.
	/// </summary>
	private bool IsLongPressNow;
	private bool IsShowTimerUI;

	/// <summary>
	/// Holds the Time.time of the press; in repeating mode it is moved forward after each
	/// long-touch call so that the elapsed-time test fires again.
	/// </summary>
	private float PressTime;

	private BoxCollider2D m_ButtonCollider;

	
	/// <summary>
	/// Inits the touch event.
	/// </summary>
	/// <param name='touchFunc'>
	/// 짧막한 터치시..
	/// </param>
	/// <param name='longtouchFunc'>
	/// 지속되는 터치..
	/// </param>
	/// <param name='consistently_LongTouchEvent'>
	/// true : 지속되는 터치시 longTouchFunc을 계속 호출.(일반 터치는 일정시간이 지남과 동시에 발현되지 않는다.)
	/// false : 지속되는 터치시 longTouchFunc을 한 번만 호출.
	/// </param>
	public void InitTouchEvent(
	_TouchEventFunc touchFunc
	,_LongTouchEventFunc longtouchFunc
	,bool consistently_LongTouchEvent = true
	,bool isShowTimer = false
	,float showTimerUI_Duration = DEFAULT_SHOWTIMERUI_DURATION
	,float longtouchDuration = DEFAULT_LONGTOUCH_RECOGNITION_DURATION)
	{
		// Only the callbacks, long-touch threshold, repeat mode and timer settings are replaced
		// here; the repeat delay keeps its 0.1-second default.
		TouchEventFunc = touchFunc;
		LongTouchEventFunc = longtouchFunc;
		LongTouch_Duration = longtouchDuration;
		Consistently_LongTouchEvent = consistently_LongTouchEvent;

		IsShowTimerUI = isShowTimer;
		ShowTimerUI_Duration = showTimerUI_Duration;

		UseTouchEvent = TouchEventFunc != null ? true : false;
		UseLongTouchEvent = LongTouchEventFunc != null ? true : false;

	}

	private Vector3 ButtonColliderCenter
	{
		get
		{
			// Caches the BoxCollider2D after the first successful lookup; without a collider it
			// logs and returns the world origin, which is then where the timer UI is placed.
			if ( m_ButtonCollider != null ) return m_ButtonCollider.bounds.center;
			m_ButtonCollider = GetComponent<BoxCollider2D>();
			if ( m_ButtonCollider != null ) return m_ButtonCollider.bounds.center;
			RsDebug.Log("TouchHandler : BoxCollider2D is Not Found!");
			return Vector3.zero;
		}
	}

	private void Update()
	{
		CheckTouch();
	}

	private void OnPress(bool bPress)
	{
		if(bPress)
		{
			IsTouchNow = bPress;
			PressTime = Time.time;
		}
		else
		{
			// This is still true only if the hold never reached the long-touch threshold, so a
			// long press never also counts as a short touch.
			if(IsTouchNow)
			{
				OnTouchProcess();
			}

			TouchCancel();
		}
	}

	private void CheckTouch()
	{
		if(TouchEventFunc == null && LongTouchEventFunc == null)
		{
			return;
		}

        bool IsTouch = IsTouchNow || IsLongPressNow;
		
		if(IsTouch)
		{
			float time = Time.time - PressTime;

			if(IsTouchNow && time >= ShowTimerUI_Duration 
				&& IsShowTimerUI 
				&& !ObjectManager.instance.isShowTimer)
			{
				ObjectManager.instance.showTimer(gameObject.layer, ButtonColliderCenter, ShowTimerUI_Duration, LongTouch_Duration);
			}

			if(IsTouch && time > LongTouch_Duration)
			{
				// These flags switch even when no long-touch callback is set, so holding past the
				// threshold then suppresses the short touch without any call.
				IsTouchNow = false;
				IsLongPressNow = true;

				if(IsShowTimerUI && ObjectManager.instance.isShowTimer)
				{
					ObjectManager.instance.closeTimer();
				}

				// Repeating mode calls the long-touch callback after the threshold and then again each
				// time Consistently_Call_Delay has elapsed, by moving PressTime forward.
				if(Consistently_LongTouchEvent && UseLongTouchEvent && IsLongPressNow)
				{
					OnLongTouchProcess();
					// Example: with LongTouch_Duration 1 and a delay of 0.1, a call at t=5 sets
					// PressTime to 4.1, so the elapsed time exceeds 1 again just after t=5.1.
					PressTime = Time.time - LongTouch_Duration + Consistently_Call_Delay;
				}
				else if(!Consistently_LongTouchEvent && UseLongTouchEvent && IsLongPressNow)
				{
					OnLongTouchProcess();
					// Clearing this flag ends tracking of the hold, so the callback fires only
					// once and the later release triggers nothing.
					IsLongPressNow = false;
				}
			}
		}
	}

	private void TouchCancel()
	{
		PressTime = 0.0f;
		IsTouchNow = false;
		IsLongPressNow = false;

		if(IsShowTimerUI && ObjectManager.instance.isShowTimer)
		{
			ObjectManager.instance.closeTimer();
		}
	}

	private void OnTouchProcess()
	{
		if(TouchEventFunc != null)
		{
			TouchEventFunc();
		}
	}

	private void OnLongTouchProcess()
	{
		if(LongTouchEventFunc != null)
		{
			LongTouchEventFunc.Invoke();
		}
	}
}
