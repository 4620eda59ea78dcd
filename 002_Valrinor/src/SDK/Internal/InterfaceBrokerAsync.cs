/*
 * Android broker that sends requests to a Java plugin and receives its replies through OnResponse.
 * AsynchronousRequest answers at once through the synchronous broker when it is called on the main
 * thread with no context callback. Otherwise it stores the callback in the nested pool, which
 * calls the plugin's request2 with the V2-encoded request. The pool parses each reply passed to
 * OnResponse: notification results are forwarded to the NotificationHandler, and results matching
 * a pending txNo run their callback on the main thread.
 */
using System;
using Valrinor.Base;
using Valrinor.SDK.Internal.Broker;

namespace Valrinor.SDK.Internal
{
    internal class InterfaceBrokerAsync : INotifiable, IRequestable
    {
        private class AsyncRequestPool : RequestPool
        {
            private static bool initialized = false;

            private static string targetKlassName = "com.drararen.valrinor.broker.InterfaceBrokerManager";
            /// <summary>
            /// These statics are shared by all pools, and each new pool reassigns them.
            /// </summary>
            private static DynamicAndroidJavaClass unity;
            private static DynamicAndroidJavaClass plugin;
            private static System.Object activity;

            private InterfaceBrokerAsync parent { get; set; }

            public AsyncRequestPool(InterfaceBrokerAsync _parent) : base()
            {
                parent = _parent;

                unity = new DynamicAndroidJavaClass("com.unity3d.player.UnityPlayer");
                plugin = new DynamicAndroidJavaClass(targetKlassName);
                // This activity object is passed as the first argument to every request2 call.
                activity = unity.GetStatic("currentActivity", DynamicAndroidJavaClass.GetAndroidJavaObjectType());
            }

            public override void OnRequest(NZRawRequest request)
            {
                // JNI calls need the calling thread attached to the Java VM. A worker thread is
                // attached only for this call and detached afterwards, while the main thread is
                // left as it is.
                if(!NZAsyncManager.isMainThread)
                {
                    DynamicAndroidJavaClass.AttachThread();
                }

                NZDebug.Verbose("OnRequest : " + request.scheme);
                plugin.CallStatic("request2", new object[] { activity, request.BuildForProtocolV2() });

                if(!NZAsyncManager.isMainThread)
                {
                    DynamicAndroidJavaClass.DetachThread();
                }
            }

            public override NZRawResult OnResponse(string response)
            {
                NZDebug.Verbose("OnResponse : " + response);

                NZRawResult result = NZRawResult.CreateFromProtocolV2(response);

                // A notification is dispatched here and still returned, so ProcessResponse also
                // looks up its txNo among the pending requests.
                if(result.isNotiMessage)
                {
                    parent.OnMessage(result);
                }

                return result;
            }
        }

        public bool isAsyncSupported { get { return true; } }
        public string protocolVersion { get { return ProtocolVersion.V2; } }

        private AsyncRequestPool pool { get; set; }
        private InterfaceBrokerAndroid syncImpl { get; set; }
        private Broker.NotificationHandler notiHandler { get; set; }

        public static InterfaceBrokerAsync Create()
        {
            InterfaceBrokerAsync impl = new InterfaceBrokerAsync();

            impl.pool = new AsyncRequestPool(impl);
            // syncImpl serves the main-thread shortcut in AsynchronousRequest as well as
            // SynchronousRequest.
            impl.syncImpl = InterfaceBrokerAndroid.Create();
            impl.notiHandler = new Broker.NotificationHandler();

            return impl;
        }

        public void AsynchronousRequest<T>(NZRequestContext<T> ctx, NZRawRequest req, Action<NZRawResult> callback)
        {
            NZDebug.Verbose(ctx.uri + " /  IsMainThread : " + NZAsyncManager.isMainThread);

            // Example: a main-thread call with ctx.callback null blocks on syncImpl and invokes
            // the callback before returning. The same call from a worker thread, or one with a
            // context callback, returns at once, and the callback runs later on the main thread.
            if(NZAsyncManager.isMainThread && ctx.callback == null)
            {
                var result = this.SynchronousRequest(ctx, req);
                callback(result);
            }
            else
            {
                pool.Request(req, callback);
            }
        }

        public void RegisterNotiHandler(string uri, Action<NZRawResult> callback)
        {
            notiHandler.RegisterNotificationHandler(uri, callback);
        }

        public void UnregisterNotiHandler(string uri)
        {
            notiHandler.UnregisterNotificationHandler(uri);
        }

        public NZRawResult SynchronousRequest<T>(NZRequestContext<T> ctx, NZRawRequest req)
        {
            return syncImpl.SynchronousRequest(ctx, req);
        }

        public void OnResponse(string response)
        {
            pool.ProcessResponse(response);
        }

        public void OnMessage(NZRawResult message)
        {
            notiHandler.PublishMessage(message);
        }
    }
}
