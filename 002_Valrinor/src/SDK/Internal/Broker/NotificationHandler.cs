/*
 * Maps scheme strings to callbacks and sends incoming notification results to them on the main
 * thread. Register and Unregister lock the dictionary itself. PublishMessage queues the lookup
 * onto the main thread and holds the same lock while the handler runs. Monitor locks are
 * reentrant, so a handler may register or unregister from inside its own callback.
 */
using System;
using System.Collections.Generic;
using Valrinor.Base;

namespace Valrinor.SDK.Internal.Broker
{
    internal class NotificationHandler
    {
        private Dictionary<string, Action<NZRawResult>> notiHandlers { get; set; }

        public NotificationHandler()
        {
            notiHandlers = new Dictionary<string, Action<NZRawResult>>();
        }

        public void RegisterNotificationHandler(string uri, Action<NZRawResult> callback)
        {
            notiHandlers.Lock("NotificationHandler::RegisterNotiHandler", () =>
            {
                // Assigning through the indexer silently replaces any callback already stored for
                // this uri.
                notiHandlers[uri] = callback;
            });
        }

        public void UnregisterNotificationHandler(string uri)
        {
            notiHandlers.Lock("NotificationHandler::UnregisterNotiHandler", () =>
            {
                if (!notiHandlers.ContainsKey(uri))
                {
                    NZDebug.Warning("NotificationHandler::RegisterNotiHandler - uri(" + uri + ") not registered.");
                }

                // Remove on a missing key returns false, so unregistering twice only logs the
                // warning.
                notiHandlers.Remove(uri);
            });
        }

        public void PublishMessage(NZRawResult message)
        {
            NZApplication.asyncManager.QueueOnMainThread(() =>
            {
                notiHandlers.Lock("NotificationHandler::OnNotiMessage", () =>
                {
                    if (notiHandlers.ContainsKey(message.scheme))
                    {
                        notiHandlers[message.scheme](message);
                    }
                    else
                    {
                        NZDebug.Warning("NotificationHandler::OnNotiMessage - Unregistered uri " + message.scheme);
                    }
                });
            });
        }
    }
}
