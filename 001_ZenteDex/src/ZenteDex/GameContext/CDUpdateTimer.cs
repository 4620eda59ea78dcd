/*
 * Counts down to a UTC end time using the CDTimer countdown, and runs a callback once when the
 * remaining seconds reach zero.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.Network;


namespace ZenteDex.GameContext
{
    public class CDUpdateTimer : CDTimer
    {
        public CDUpdateTimer() { }

        public delegate void _IsWaitEndTime();
        _IsWaitEndTime IsWaitEndTimeFunc;

        public System.DateTime  WaitEndTime = new System.DateTime();

        public void SetUpdateTimer(System.DateTime WaitEndTime, _IsWaitEndTime Func )
        {
            // Setting the same end time again returns early and also keeps the existing callback.
            if (this.WaitEndTime == WaitEndTime)
                return;

            SetFuncWaitEndTime(Func);

            this.WaitEndTime = WaitEndTime;

            float TempLeftSecond = 0f;
            // Rounds up to whole seconds, so an end time 2.3 seconds away starts the timer at 3.
            TempLeftSecond = (float)System.Math.Ceiling((WaitEndTime - RsTimeSystem.UtcNow).TotalSeconds);
    
            InitTimer((double)TempLeftSecond);
        }

        public override void UpdateTimer()  
        {
            base.UpdateTimer();

            if (RemainSeconds == 0f)            // RemainSecond 는 근사치이기 때문에 0이면 0이다. 
            {
                if (IsWaitEndTimeFunc != null)
                {
                    IsWaitEndTimeFunc();
                    // Clearing the callback makes it run only once per SetUpdateTimer call.
                    IsWaitEndTimeFunc = null;
                }
            }
        }

        public void SetFuncWaitEndTime(_IsWaitEndTime Func)
        {
            IsWaitEndTimeFunc = Func;
        }
    }
}
