/*
 * Test hooks that set the dummy backend's canned responses, with a one-slot semaphore pacing
 * changes to dummyResponse against the requests that consume it.
 */
using System.Threading;

using UnityEngine;

using Valrinor.SDK.Internal;

namespace Valrinor.SDK
{
    internal sealed class TestEnv
    {
        public TestEnv() { }

        /// <summary>
        /// Starts with one free slot: the first dummyResponse assignment takes it, and a second
        /// waits until a completed task or dummy request calls SafeRelease.
        /// </summary>
        public static Semaphore sync = new Semaphore(1, 1);
        public static bool enabled = false;

        public static string dummyResponse
        {
            get { return InterfaceBrokerDummy.dummyResponse; }
            set
            {
                // After 1000 ms the wait gives up, logs an error and assigns the value anyway.
                if (!sync.WaitOne(1000))
                {
                    Debug.LogError("TestEnv::sync::waitOne failed");
                }
                InterfaceBrokerDummy.dummyResponse = value;
            }
        }

        public static void DefineResponse(string uri, string response)
        {
            InterfaceBrokerDummy.predefinedResponses[uri] = response;
        }

        public static void SafeRelease()
        {
            try
            {
                // A release past the maximum of one throws SemaphoreFullException, which is
                // ignored, so extra releases with no prior wait are harmless.
                sync.Release();
            }
            catch (SemaphoreFullException)
            {
            }
        }

        public static void RestoreDefault()
        {
            InterfaceBrokerDummy.dummyResponse = "[200, \"Success\", {}]";
        }
    }
}
