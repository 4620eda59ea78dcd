/*
 * Turns lifecycle events into SDK work. Notify dispatches each event, and every Update pumps the
 * core's async manager and then polls the heartbeat and ping timers, sending a heartbeat or a ping
 * when a timer reports done. The timers are static, so the instance Start and Stop methods set
 * state that all listeners share. A null timer turns off its polling.
 */
using GalraLin.Common;
using GalraLin.SDK;

namespace GalraLin.Internal
{
    public class NZLifecycleListener
    {
        private static NZTimer pingTimer { get; set; }
        private static NZTimer heartbeatTimer { get; set; }

        public static void Notify(NZLifecycleEvent e)
        {
            switch (e)
            {
                case NZLifecycleEvent.Enable: OnEnable(); break;
                case NZLifecycleEvent.Disable: OnDisable(); break;
                case NZLifecycleEvent.Update: OnUpdate(); break;
                // Quit maps to OnDestroy, which only logs entry and exit.
                case NZLifecycleEvent.Quit: OnDestroy(); break;
            }
        }

        private static void OnEnable()
        {
			NZCore.instance.asyncManager.OnEnable ();
        }

        private static void OnDisable()
        {
			NZCore.instance.asyncManager.OnDisable ();
            NZCore.instance.CloseSession(true);
        }

        private static void OnUpdate()
        {
			NZCore.instance.asyncManager.OnUpdate ();

			if (heartbeatTimer != null && heartbeatTimer.isDone)
			{
				OnHeartbeatTimer ();
			}

			if (pingTimer != null && pingTimer.isDone)
			{
				OnPingTimer();
			}
        }

        private static void OnDestroy()
        {
            NZDebug.Enter("NZUnityController::OnDestroy()");

            NZDebug.Leave("NZUnityController::OnDestroy()");
        }

        public void StartHeartbeat(float interval)
        {
			// The interval is in seconds and NZTimer takes whole milliseconds; the cast truncates,
			// so 1.2345 becomes 1234.
			heartbeatTimer = new NZTimer ((int)(interval * 1000));
        }

        public void StopHeartbeat()
        {
			heartbeatTimer = null;
        }

		private static void OnHeartbeatTimer()
        {
            NZCore.instance.SendHeartbeat();
        }

        public void StartPing(float interval)
        {
			pingTimer = new NZTimer ((int)(interval * 1000));
        }

        public void StopPing()
        {
			pingTimer = null;
        }

        private static void OnPingTimer()
        {
            NZCore.instance.SendPing();
            // The core session is pinged every time; the game server session is pinged only while
            // it is enabled.
            if (NZGameServerSession.isEnabled)
            {
                NZGameServerSession.instance.SendPing();
            }
        }

        private void ProcessSessionMessage(string message)
        {
        }
    }
}
