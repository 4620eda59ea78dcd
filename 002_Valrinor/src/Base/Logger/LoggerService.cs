/*
 * Collects log entries, tagged by level, on a channel named after this device, and holds them in a
 * synchronized queue that a coroutine drains once per second. Initialize must run first. It
 * creates the host GameObject, whose Start launches the coroutines, and it sets up the queue and
 * the channel. Until then, LogMessage drops every message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Valrinor.Base.Logger
{
    class Keys
    {
        public static readonly string PublishKey = "YOUR_PUBNUB_PUBLISH_KEY";
        public static readonly string SubscribeKey = "YOUR_PUBNUB_SUBSCRIBE_KEY";
    }

    class ChannelPrefix
    {
        public static readonly string HerenowDiscovery = "herenow";
        public static readonly string Log = "log";
    }

    class NetworkLogger : MonoBehaviour
    {
        /// <summary>
        /// Stays null until Initialize runs, and LogMessage treats null as meaning the queue does
        /// not exist yet.
        /// </summary>
        private static string currentChannel { get; set; }
        private static Queue loggingQ { get; set; }

        public static void Initialize()
        {
            GameObject obj = new GameObject("ValrinorSDK_Logger");
            obj.AddComponent<NetworkLogger>();

            // The synchronized wrapper serializes Enqueue, Count and Dequeue calls made from
            // different threads.
            loggingQ = Queue.Synchronized(new Queue());
            // For example, this gives log_<deviceName>_<deviceUniqueIdentifier>.
            currentChannel = ChannelPrefix.Log + "_" + UnityEngine.SystemInfo.deviceName + "_" + UnityEngine.SystemInfo.deviceUniqueIdentifier;

            NZDebug.Debug("NetworkLogger::Initialize - " + currentChannel);
        }

        void Start()
        {
            StartCoroutine(HerenowTimer());
            StartCoroutine(Logger());

            NZDebug.Debug("NetworkLogger::Start");
        }

        public static void LogMessage(string level, string msg)
        {
            if(currentChannel == null)
            {
                return;
            }

            var msgObject = new Dictionary<string, string>()
            {
                { "level", level },
                { "msg", msg }
            };

            loggingQ.Enqueue(msgObject);
        }

        private IEnumerator Logger()
        {
            while (true)
            {
                // Empties everything queued since the last pass before waiting another second.
                while (loggingQ.Count > 0)
                {
                    var msgObject = loggingQ.Dequeue();
                }

                yield return new WaitForSeconds(1);
            }
        }

        private IEnumerator HerenowTimer()
        {
            while (true)
            {
                yield return new WaitForSeconds(3);
            }
        }
    }
}
