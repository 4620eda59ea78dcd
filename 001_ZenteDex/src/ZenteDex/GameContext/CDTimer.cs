/*
 * Counts down a remaining time in seconds and exposes it, plus formatted text, as bindable
 * properties. A timer starts through one of the InitTimer overloads. These record the remaining
 * seconds and three clock baselines and, if time is left, enter the timer into a static registry
 * of weak references. The static UpdateTimers, AdjustTimers and ClearTimers methods walk that
 * registry. They tick or re-sync each live timer and drop entries whose timer has finished or been
 * garbage collected. Subclasses react to reaching zero by overriding OnCompleteTimer.
 */
using ZenteDex.Network;
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

namespace ZenteDex.GameContext
{
	public class CDTimer : Context
	{
		/// <summary>
		/// Source of per-instance keys: each constructor takes the current value and then
		/// increments it, so the first timer gets key 0 and the next gets 1.
		/// </summary>
		public static long msLastKey = 0;
		/// <summary>
		/// Registry of running timers keyed by TimerUniqueKey; entries are weak references, so
		/// being registered does not keep a timer alive, and collected timers are pruned by the
		/// static loops.
		/// </summary>
		public static Dictionary<long, WeakReference> msTimerDic = new Dictionary<long, WeakReference>();
		/// <summary>
		/// Shared scratch list of keys to drop; the static loops clear it before and after use.
		/// </summary>
		public static List<long> msRemoveList = new List<long>();
		private long TimerUniqueKey;
		
		/// <summary>
		/// Double-precision master value that all countdown arithmetic works on; the setter mirrors
		/// it into the float RemainSeconds that bindings read, e.g. 90.75 becomes 90.75f.
		/// </summary>
		private double mRealRemainSeconds;
		
		private double RealRemainSeconds
		{
			get
			{
				return mRealRemainSeconds;
			}
			set
			{
				mRealRemainSeconds = value;
				RemainSeconds = (float)mRealRemainSeconds;
			}
		}

		/// <summary>
		/// Clock baselines taken whenever the time is set or ticked; UpdateTimer measures elapsed
		/// time against them and then resets them.
		/// </summary>
		private float SetUnScaledTime;
		private float SetRealtimeSinceStartUp;
		/// <summary>
		/// While true, AdjustTimer returns at once and UpdateTimer subtracts nothing; the baselines
		/// are not refreshed during the pause.
		/// </summary>
		public bool IsPause = false;
		public bool IsLineAlignment = false; // line 정렬 시키기 여부

		public CDTimer()
		{
			TimerUniqueKey = msLastKey++;
		}

		private readonly Property<float> _privateRemainSecondsProperty = new Property<float>();
		/// <summary> 남은초 </summary>
		public Property<float> RemainSecondsProperty
		{
			get
			{
				return _privateRemainSecondsProperty;
			}
		}
		/// <summary> 남은초 </summary>
		public float RemainSeconds
		{
			get
			{
				return RemainSecondsProperty.GetValue();
			}
			set
			{
				RemainSecondsProperty.SetValue(value);
			}
		}

		private readonly Property<string> _privateRemainTimeTextProperty = new Property<string>();
		/// <summary> 남은시간 text </summary>
		public Property<string> RemainTimeTextProperty
		{
			get
			{
				return _privateRemainTimeTextProperty;
			}
		}
		/// <summary > 남은시간 text </summary>
		public string RemainTimeText
		{
			get
			{
				UpdateTimeText();
				return RemainTimeTextProperty.GetValue();
			}
			set
			{
				RemainTimeTextProperty.SetValue(value);
			}
		}
		
		/// <summary> 타이머 초기화 - 남은시간 </summary>
		public void InitTimer(double remainSeconds)
		{
			RealRemainSeconds = remainSeconds;

			SetTime = RsTimeSystem.UtcNow;
			SetUnScaledTime = UnityEngine.Time.unscaledTime;
			SetRealtimeSinceStartUp = UnityEngine.Time.realtimeSinceStartup;

			// An already expired start is clamped to 0 and fires OnCompleteTimer at once, and the
			// timer is not registered, so the static loops never tick it.
			if (RealRemainSeconds <= 0)
			{
				RealRemainSeconds = 0;
				OnCompleteTimer();
				return;
			}

			// Re-initialising a timer that is still registered keeps its existing entry, so one
			// timer never appears twice.
			if (msTimerDic.ContainsKey(TimerUniqueKey) == false)
			{
				msTimerDic[TimerUniqueKey] = new WeakReference(this);
			}
		}

		/// <summary> 타이머 초기화 - 목표날짜 </summary>
		public void InitTimer(DateTime serverTime, DateTime completeTime)
		{
			mTimerCompleteTime = completeTime;

			TimeSpan remainTimeSpan = mTimerCompleteTime - serverTime;
			RealRemainSeconds = remainTimeSpan.TotalSeconds;

			SetTime = RsTimeSystem.UtcNow;
			SetUnScaledTime = UnityEngine.Time.unscaledTime;
			SetRealtimeSinceStartUp = UnityEngine.Time.realtimeSinceStartup;

			if (RealRemainSeconds <= 0)
			{
				RealRemainSeconds = 0;
				OnCompleteTimer();
				return;
			}

			if (msTimerDic.ContainsKey(TimerUniqueKey) == false)
			{
				msTimerDic[TimerUniqueKey] = new WeakReference(this);
			}
		}
		/// <summary> 타이머 초기화 - 목표날짜 </summary>
		public void InitTimer(DateTime serverTime, DateTime completeTime, double remainSeconds)
		{
			mTimerCompleteTime = completeTime;

			TimeSpan remainTimeSpan = mTimerCompleteTime - serverTime;
			// The larger of the computed gap and the given seconds wins: a gap of 50 with
			// remainSeconds 60 starts the timer at 60.
			RealRemainSeconds = Math.Max(remainTimeSpan.TotalSeconds, remainSeconds);

			SetTime = RsTimeSystem.UtcNow;
			SetUnScaledTime = UnityEngine.Time.unscaledTime;
			SetRealtimeSinceStartUp = UnityEngine.Time.realtimeSinceStartup;

			if (RealRemainSeconds <= 0)
			{
				RealRemainSeconds = 0;
				OnCompleteTimer();
				return;
			}

			if (msTimerDic.ContainsKey(TimerUniqueKey) == false)
			{
				msTimerDic[TimerUniqueKey] = new WeakReference(this);
			}
		}

		/// <summary>
		/// Target used by AdjustTimer(DateTime); it stays at RsTimeSystem.MaxValue until a
		/// DateTime-based InitTimer sets it.
		/// </summary>
		DateTime mTimerCompleteTime = RsTimeSystem.MaxValue;
		

		DateTime SetTime = RsTimeSystem.MinValue;

		/// <summary> 타이머 시간 조정 서버시간 </summary>
		public void AdjustTimer(DateTime serverTime)
		{
			if (IsPause)
			{
				return;
			}
			double oldSeconds = RealRemainSeconds;

			TimeSpan remainTimeSpan = mTimerCompleteTime - serverTime;
			// Not clamped here, so the value may go negative; the static loops still treat any
			// value at or below 0 as finished.
			RealRemainSeconds = remainTimeSpan.TotalSeconds;

			SetTime = RsTimeSystem.UtcNow;
			SetUnScaledTime = UnityEngine.Time.unscaledTime;
			SetRealtimeSinceStartUp = UnityEngine.Time.realtimeSinceStartup;

			// Completion fires only on the crossing from positive to non-positive, so adjusting an
			// already finished timer does not fire it again.
			if (oldSeconds > 0 && RealRemainSeconds <= 0)
			{
				OnCompleteTimer();
			}
		}
		/// <summary> 타이머 시간 조정 상대시간 </summary>
		public void AdjustTimer(double elapsedSeconds)
		{
			if (IsPause)
			{
				return;
			}
			double oldSeconds = RealRemainSeconds;

			// Relative variant: 120 remaining minus 30 elapsed leaves 90; like the DateTime
			// version, it can drop below zero.
			RealRemainSeconds -= elapsedSeconds;

			SetTime = RsTimeSystem.UtcNow;
			SetUnScaledTime = UnityEngine.Time.unscaledTime;
			SetRealtimeSinceStartUp = UnityEngine.Time.realtimeSinceStartup;

			if (oldSeconds > 0 && RealRemainSeconds <= 0)
			{
				OnCompleteTimer();
			}
		}

		/// <summary> 시간 갱신 </summary>
		public virtual void UpdateTimer()
		{
			//실시간으로 변하는 경우이고 일시정지 상태가 아님
			if (RealRemainSeconds > 0 && !IsPause)
			{
				//실제 내가 설정해 놓은 시간으로 뺀다
				float deltaTimeScaled = UnityEngine.Time.unscaledTime - SetUnScaledTime;
				double deltaByCalcTime = (RsTimeSystem.UtcNow - SetTime).TotalSeconds;
				double deltaByRealTime = UnityEngine.Time.realtimeSinceStartup - SetRealtimeSinceStartUp;

				//시간 차이 검사
				if (deltaByRealTime - deltaByCalcTime > 1)
				{
					RsDebug.LogWarning(eRsDebug.Warning, "CDTimer time check gap is {0}", deltaTimeScaled - deltaByCalcTime);
				}

				// Subtracts the smallest of the three measured deltas and the last frame's
				// unscaled delta, so one clock jumping ahead cannot speed up the countdown. For
				// example, deltas of 0.020, 0.018 and 0.019 with a frame delta of 0.017 remove
				// 0.017 seconds, and a tick after a long pause removes at most one frame's worth.
				RealRemainSeconds -= Math.Min(deltaTimeScaled, Math.Min(deltaByCalcTime, Math.Min(deltaByRealTime, UnityEngine.Time.unscaledDeltaTime)));

				if (RealRemainSeconds <= 0)
				{
					// Clamped to 0 before completion fires; later calls skip the whole body
					// because the value is no longer positive.
					RealRemainSeconds = 0;
					OnCompleteTimer();
				}

				// Baselines are reset on every tick, so the next tick measures only the time since
				// this one.
				SetTime = RsTimeSystem.UtcNow;
				SetUnScaledTime = UnityEngine.Time.unscaledTime;
				SetRealtimeSinceStartUp = UnityEngine.Time.realtimeSinceStartup;
			}
		}

		/// <summary>
		/// Starts at float.MinValue so that the first UpdateTimeText call always formats the text.
		/// </summary>
		float lastRemainSeconds = float.MinValue;

		/// <summary> 표시할 시간 갱신 </summary>
		public void UpdateTimeText()
		{
			// Reformats only when the seconds changed; the label rounds up, so 89.2 seconds shows
			// as 90.
			if (lastRemainSeconds != RemainSeconds)
			{
				lastRemainSeconds = RemainSeconds;
				RemainTimeText = RsUtil.GetLabelTime(Mathf.CeilToInt(lastRemainSeconds), IsLineAlignment);
			}
		}

		/// <summary> 모든 타이머 제거 </summary>
		public static void ClearTimers()
		{
			// Drops registry entries only; the timers keep their values but the static methods no
			// longer tick or adjust them.
			msTimerDic.Clear();
		}

		/// <summary> 모든 타이머 조정 </summary>
		public static void AdjustTimers(DateTime serverTime)
		{
			msRemoveList.Clear();

			System.Collections.IDictionaryEnumerator iter = msTimerDic.GetEnumerator();

			while (iter.MoveNext() == true)
			{
				WeakReference reference = iter.Value as WeakReference;

				if (reference != null)
				{
					if (reference.Target != null)
					{
						CDTimer item = reference.Target as CDTimer;
						if (item != null)
						{
							item.AdjustTimer(serverTime);

							//timer complete
							if (item.RealRemainSeconds <= 0)
							{
								msRemoveList.Add((long)iter.Key);
							}
						}
					}
					else
					{
						msRemoveList.Add((long)iter.Key);
					}
				}
			}

			// Removal waits until enumeration ends, because changing a Dictionary while iterating
			// it throws.
			foreach (long key in msRemoveList)
			{
				msTimerDic.Remove(key);
			}

			msRemoveList.Clear();
		}
		/// <summary> 모든 타이머 조정 </summary>
		public static void AdjustTimers(double elaspedSeconds)
		{
			msRemoveList.Clear();

			System.Collections.IDictionaryEnumerator iter = msTimerDic.GetEnumerator();

			while (iter.MoveNext() == true)
			{
				WeakReference reference = iter.Value as WeakReference;

				if (reference != null)
				{
					if (reference.Target != null)
					{
						CDTimer item = reference.Target as CDTimer;
						if (item != null)
						{
							item.AdjustTimer(elaspedSeconds);

							//timer complete
							if (item.RealRemainSeconds <= 0)
							{
								msRemoveList.Add((long)iter.Key);
							}
						}
					}
					else
					{
						msRemoveList.Add((long)iter.Key);
					}
				}
			}

			foreach (long key in msRemoveList)
			{
				msTimerDic.Remove(key);
			}

			msRemoveList.Clear();
		}

		/// <summary> 타이머의 모든 값을 갱신 </summary>
		public static void UpdateTimers()
		{
			msRemoveList.Clear();

			System.Collections.IDictionaryEnumerator iter = msTimerDic.GetEnumerator();

			while (iter.MoveNext() == true)
			{
				WeakReference reference = iter.Value as WeakReference;

				if (reference != null)
				{
					if (reference.Target != null)
					{
						CDTimer item = reference.Target as CDTimer;
						if (item != null)
						{
							item.UpdateTimer();

							//timer complete
							if (item.RealRemainSeconds <= 0)
							{
								msRemoveList.Add((long)iter.Key);
							}
						}
					}
					else
					{
						msRemoveList.Add((long)iter.Key);
					}
				}
			}

			foreach (long key in msRemoveList)
			{
				msTimerDic.Remove(key);
			}

			msRemoveList.Clear();
		}

		/// <summary>
		/// Hook for reaching zero, also called straight from InitTimer when the start value is not
		/// positive; the base does nothing.
		/// </summary>
		protected virtual void OnCompleteTimer()
		{
		}
	}
}
