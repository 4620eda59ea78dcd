/*
 * Simulated backend, used in the Windows editor when simulation is on and driven by TestEnv in
 * tests. It answers each request with a canned protocol V1 string, taken from predefinedResponses
 * when the request's uri has an entry and from dummyResponse otherwise.
 */
using System.Collections.Generic;

using Valrinor.Base;
using Valrinor.SDK.Internal.Broker;

namespace Valrinor.SDK.Internal
{
    internal sealed class InterfaceBrokerDummy : IRequestable
    {
        public InterfaceBrokerDummy() { }

        // Helper for unit testing

        public static string dummyResponse = "[200, \"Success\", {}]";
        /// <summary>
        /// Entries are keyed by uri and persist until overwritten; TestEnv.RestoreDefault resets
        /// only dummyResponse.
        /// </summary>
        public static Dictionary<string, string> predefinedResponses = new Dictionary<string, string>();

        // INTERFACE

        public bool isAsyncSupported
        {
            get { return false; }
        }

        public string protocolVersion
        {
            get { return ProtocolVersion.V1; }
        }

        public NZRawResult SynchronousRequest<T>(NZRequestContext<T> ctx, NZRawRequest request)
        {
            // Frees the semaphore slot that TestEnv.dummyResponse's setter takes, so a test can
            // set the next response.
            TestEnv.SafeRelease();

            // The uri is recovered by parsing the serialized request back into a list and taking
            // its first element.
            var tokens = NZJson.JsonToObject<List<object>>(request.BuildForProtocolV1());
            var uri = (string)tokens[0];

            if (predefinedResponses.ContainsKey(uri))
            {
                NZDebug.Verbose("request : " + request);
                NZDebug.Verbose("response : " + predefinedResponses[uri]);

                return NZRawResult.CreateFromProtocolV1(predefinedResponses[uri]);
            }

            NZDebug.Verbose(request.BuildForProtocolV1());
            NZDebug.Verbose(dummyResponse);

            return NZRawResult.CreateFromProtocolV1(dummyResponse);
        }

        public void AsynchronousRequest<T>(NZRequestContext<T> ctx, NZRawRequest request, System.Action<NZRawResult> callback)
        {
            callback(null);
        }

        public void RegisterNotiHandler(string uri, System.Action<NZRawResult> callback)
        {
            NZDebug.Warning("NotiHandler not supported on this impl");
        }

        public void UnregisterNotiHandler(string uri)
        {
            NZDebug.Warning("NotiHandler not supported on this impl");
        }
    }
}
