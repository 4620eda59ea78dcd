using System;
using System.Collections.Generic;
using System.Threading;

namespace GalraLin.Common
{
    /// <summary>
    /// Runs work on pool threads and queues callbacks for the main thread, which runs them when the
    /// host pumps the lifecycle (OnUpdate, and on enable/disable so nothing queued is left behind).
    /// </summary>
    public class NZAsyncManager
    {
        private readonly object sync = new object();
        private List<Action> queued = new List<Action>();

        public void RunAsync(Action action)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                }
            });
        }

        public void QueueOnMainThread(Action action)
        {
            lock (sync) queued.Add(action);
        }

        public void OnEnable()
        {
            OnUpdate();
        }

        public void OnDisable()
        {
            OnUpdate();
        }

        /// <summary>
        /// Runs what was queued before this call; actions queued while running wait for the next
        /// one, so an action that queues itself again runs once per update.
        /// </summary>
        public void OnUpdate()
        {
            List<Action> actions;
            lock (sync)
            {
                actions = queued;
                queued = new List<Action>();
            }

            foreach (var action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                }
            }
        }
    }
}
