/*
 * Extension methods that run an action while holding a Monitor lock on the given object, with
 * NZDebug Enter/Leave trace lines tagged by the caller's label.
 */
using System;
using System.Threading;

namespace Valrinor.Base
{
    static class NZLockGuard
    {
        public static void Lock(this object obj, Action action)
        {
            Lock(obj, "NZLockGuard", action);
        }

        public static void Lock(this object obj, string msg, Action action)
        {
            NZDebug.Enter(msg + " - LockIn");

            lock (obj)
            {
                action();
            }

            NZDebug.Leave(msg + " - LockOut");
        }
    }
}
