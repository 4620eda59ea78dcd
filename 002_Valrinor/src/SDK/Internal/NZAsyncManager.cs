using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Valrinor.Base;

namespace Valrinor.SDK.Internal
{
    /// <summary>
    /// Runs work on pool threads and queues actions for the main thread. Queued actions run when the
    /// main thread flushes them: every frame from NZApplication's coroutine, and while a Future is
    /// awaited there.
    /// </summary>
    internal sealed class NZAsyncManager
    {
        public static int mainThreadId { get; set; }

        public static bool isMainThread
        {
            get { return Thread.CurrentThread.ManagedThreadId == mainThreadId; }
        }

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
            lock (sync)
            {
                queued.Add(action);
            }
        }

        /// <summary>
        /// Only the main thread runs the queue; a worker waiting on a Future leaves it alone.
        /// </summary>
        public void FlushQueuedActions()
        {
            if (!isMainThread)
            {
                return;
            }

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

        public IEnumerator MainThreadActionCoroutine()
        {
            while (true)
            {
                FlushQueuedActions();
                yield return null;
            }
        }

        public void OnDisable()
        {
            FlushQueuedActions();
        }
    }
}
