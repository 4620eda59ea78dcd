/*
 * Synchronous-only backend that talks to a Java plugin class through DynamicAndroidJavaClass.
 * Initialize stores the UnityPlayer class, the plugin class and the current activity in static
 * fields shared by every instance. SynchronousRequest serializes the request in protocol V1, calls
 * the plugin's static "request" method with the activity and parses the returned string.
 * Notification handlers are not supported.
 */
using UnityEngine;

using System;

using Valrinor.SDK.Editor;
using Valrinor.Base;
using Valrinor.SDK.Internal.Broker;

namespace Valrinor.SDK.Internal
{
    internal sealed class InterfaceBrokerAndroid : IRequestable
    {
        public InterfaceBrokerAndroid() { }

        /// <summary>
        /// Static, so one successful Initialize serves every instance; it is set only after the
        /// activity lookup completes without throwing.
        /// </summary>
        private static bool initialized = false;

        private static DynamicAndroidJavaClass unity;
        private static DynamicAndroidJavaClass plugin;
        private static object activity;

        private static string targetKlassName = "com.drararen.valrinor.broker.InterfaceBrokerManager";

        public static InterfaceBrokerAndroid Create()
        {
            var impl = new InterfaceBrokerAndroid();
            impl.Initialize();
            return impl;
        }

        private void Initialize()
        {
            // These asserts exist only in DEBUG builds, since System.Diagnostics.Debug.Assert is
            // conditional on that symbol.
            System.Diagnostics.Debug.Assert(initialized == false);
            System.Diagnostics.Debug.Assert(Application.platform == RuntimePlatform.Android);

            NZDebug.Verbose("InterfaceBrokerAndroid::Initialize");

            try
            {
                unity = new DynamicAndroidJavaClass("com.unity3d.player.UnityPlayer");
                plugin = new DynamicAndroidJavaClass(targetKlassName);

                activity = unity.GetStatic("currentActivity", DynamicAndroidJavaClass.GetAndroidJavaObjectType());
                initialized = true;
            }
            catch (Exception e)
            {
                NZDebug.Exception(e);
            }
        }

        // INTERFACE : IRequestable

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
            if (initialized == false)
            {
                // A request made before successful initialization runs Initialize again through
                // Async.RunAsync and calls Acquire on its Future before going on.
                Async.RunAsync(() =>
                {
                    Initialize();
                }).Acquire();
            }

            if (activity == null)
            {
                NZDebug.Error("Cannot find current android activity.");
                // Callers receive null rather than a result object.
                return null;
            }

            // The plugin receives the activity and the V1 request string, and its string reply is
            // parsed with the V1 parser.
            var rawResponse = plugin.CallStatic<string>("request", activity, request.BuildForProtocolV1());
            var response = NZRawResult.CreateFromProtocolV1(rawResponse);

            return response;
        }

        public void AsynchronousRequest<T>(NZRequestContext<T> ctx, NZRawRequest request, Action<NZRawResult> callback)
        {
            if (activity == null)
            {
                NZDebug.Error("Cannot find current android activity.");
                callback(null);
                return;
            }

            // isAsyncSupported is false, so InterfaceBroker does not route requests here; both
            // paths hand the callback null.
            callback(null);
        }

        public void RegisterNotiHandler(string uri, Action<NZRawResult> callback)
        {
            NZDebug.Warning("NotiHandler not supported on this impl");
        }

        public void UnregisterNotiHandler(string uri)
        {
            NZDebug.Warning("NotiHandler not supported on this impl");
        }
    }
}
