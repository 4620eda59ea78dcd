using System.Runtime.InteropServices;

using System;

using Valrinor.Base;
using Valrinor.SDK.Internal.Broker;
using Object = UnityEngine.Object;

namespace Valrinor.SDK.Internal
{
    internal sealed class InterfaceBrokerIos : INotifiable, IRequestable
    {

#if UNITY_IPHONE
        [DllImport("__Internal")]
        private static extern string NZSynchronousRequest(string request);
#endif


        public InterfaceBrokerIos() { }

        private NotificationHandler notiHandler { get; set; }

        public static InterfaceBrokerIos Create()
        {
            return new InterfaceBrokerIos
            {
                notiHandler = new NotificationHandler()
            };
        }

        // INTERFACE - IRequestable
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
#if UNITY_IPHONE
            var rawResponse = NZSynchronousRequest(request.BuildForProtocolV1());
            var response = NZRawResult.CreateFromProtocolV1(rawResponse);
#else
            NZRawResult response = null;
#endif
            return response;
        }

        public void AsynchronousRequest<T>(NZRequestContext<T> ctx, NZRawRequest request, Action<NZRawResult> callback)
        {
            NZDebug.Error("InterfaceBroker::AsynchronousRequest not implemented");
            callback(null);
        }

        public void RegisterNotiHandler(string uri, System.Action<NZRawResult> callback)
        {
            notiHandler.RegisterNotificationHandler(uri, callback);
        }

        public void UnregisterNotiHandler(string uri)
        {
            notiHandler.UnregisterNotificationHandler(uri);
        }

        // INTERFACE - INotifiable
        public void OnResponse(string message)
        {
            NZDebug.Verbose("InterfaceBrokerIos::OnResponse : " + message);

            var result = NZRawResult.CreateFromProtocolCompact(message);
            notiHandler.PublishMessage(result);
        }
    }
}
