/*
 * Keeps one static, locked list of online push listeners, and registers a single broker
 * notification handler the first time a listener is added. That handler reads contents["message"]
 * and calls every current listener with it. Unregistering only removes entries from the list, so
 * the handler stays registered.
 */
using System;
using System.Collections.Generic;

using Valrinor.Base;

namespace Valrinor.SDK
{
    /// <summary>
    /// Online push messages of the session, fanned out to the registered listeners.
    /// </summary>
    public sealed class NZSession
    {
        private static List<Action<Dictionary<string, object>>> onlinePushListeners = new List<Action<Dictionary<string, object>>>();
        /// <summary>
        /// Set once and never reset, so the notification handler is registered at most once.
        /// </summary>
        private static bool onlinePushRegistered = false;

        public static void RegisterOnlinePushListener(Action<Dictionary<string, object>> listener)
        {
            lock (onlinePushListeners)
            {
                onlinePushListeners.Add(listener);

                if (onlinePushRegistered) return;
                onlinePushRegistered = true;
            }

            Internal.InterfaceBroker.RegisterNotiHandler(
                "Noti://Session.notifyOnlinePushMessage",
                (code, description, contents) =>
                {
                    var message = (Dictionary<string, object>)contents["message"];
                    NZLockGuard.Lock(onlinePushListeners, () =>
                    {
                        // Iterates a copy, so a listener that adds or removes listeners during the
                        // call does not break the loop.
                        foreach (var listener_ in onlinePushListeners.ToArray())
                        {
                            listener_(message);
                        }
                    });
                });
        }

        public static void UnregisterOnlinePushListener(Action<Dictionary<string, object>> listener)
        {
            lock (onlinePushListeners)
            {
                onlinePushListeners.Remove(listener);
            }
        }

        internal static void UnregisterOnlinePushListeners()
        {
            NZDebug.Verbose("NZSession::UnregisterOnlinePushListeners");
            lock (onlinePushListeners)
            {
                // The registration flag stays true, so listeners added later still get messages
                // through the handler that is already registered.
                onlinePushListeners.Clear();
            }
        }
    }
}
