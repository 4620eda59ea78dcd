using System;

namespace Valrinor.SDK.Internal
{
    /// <summary>
    /// A platform broker: answers requests synchronously or through a callback, and routes
    /// notifications to the handlers registered per URI.
    /// </summary>
    internal interface IRequestable
    {
        bool isAsyncSupported { get; }
        string protocolVersion { get; }

        NZRawResult SynchronousRequest<T>(NZRequestContext<T> ctx, NZRawRequest request);
        void AsynchronousRequest<T>(NZRequestContext<T> ctx, NZRawRequest request, Action<NZRawResult> callback);
        void RegisterNotiHandler(string uri, Action<NZRawResult> callback);
        void UnregisterNotiHandler(string uri);
    }
}
