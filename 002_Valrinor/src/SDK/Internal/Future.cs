/*
 * A single-use slot that one thread fills with Produce while another blocks in Acquire until the
 * value is there. Both sides share the lock object m: Produce stores the value and pulses, and
 * Acquire waits in 50 ms slices, calling the async manager's FlushQueuedActions after each
 * wake-up. The static stress counter is shared by all futures of the same T. It rises for each
 * Acquire that has to wait and falls for each Produce, and an error is logged once it reaches 20.
 */
using Valrinor.Base;

namespace Valrinor.SDK.Internal
{
	internal sealed class Future<T>
	{
        static int stress = 0; // debug info
        static int stressThreshold = 20;

		object m = new object();
		T storage = default(T);
		bool hasValue = false;

        public void Produce (T value) {
            NZDebug.Verbose ("Future<" + typeof(T).Name + ">::Produce : " + value);

            if (hasValue) {
                throw new System.InvalidOperationException("already has value");
            }

            lock(m) {
                storage = value;
                hasValue = true;

                if (stress > 0)
                    stress--;

#pragma warning disable 0197
                System.Threading.Monitor.Pulse(m);
#pragma warning restore 0197
            }
		}
			
		public T Acquire(bool exceptionOnMainThread=false) {
            NZDebug.Verbose ("Future<" + typeof(T).Name + ">::BeginAcquire - STRESS : " + stress);

            if (stress >= stressThreshold) {
                NZDebug.Error ("Future::Stress over 20 - something went wrong. (current : " + stress + ")");
            }

            if (exceptionOnMainThread && NZAsyncManager.isMainThread) {
                NZDebug.Error ("This API cannot be performed on main-thread. You may consider to use async version of it.");
                throw new System.InvalidOperationException ("This API cannot be performed on main-thread. You may consider to use async version of it.");
            }

            if (!hasValue) {
                lock (m) {
                    stress++;

                    while(!hasValue) {
#pragma warning disable 0197
                        // Wait releases m while sleeping, and the timeout wakes the loop even
                        // without a pulse, so queued actions are still flushed.
                        System.Threading.Monitor.Wait(m, 50);
#pragma warning restore 0197
                        NZApplication.asyncManager.FlushQueuedActions();
                    }
                }
            }

            NZDebug.Verbose ("Future<" + typeof(T).Name + ">::EndAcquire");

            return storage;
		}
	}
}
