/*
 * Picks one IRequestable backend for the running platform and routes every SDK request and
 * notification through it. RequestAsync builds an NZRequestContext from the uri, the initializer's
 * arguments and a new Future. The two-argument Request wraps that context in an NZRawRequest, and
 * the main Request sends it through the backend's asynchronous path or through SynchronousRequest.
 * The response lambda copies code and description, runs the response handler and turns handler
 * exceptions into ClientException results. It then invokes the callback and produces the Future.
 * Initialize must run first.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Threading;

using Valrinor.SDK.Editor;
using Valrinor.Base;
using Valrinor.SDK.Internal.Broker;

namespace Valrinor.SDK.Internal
{
    internal class InterfaceBroker
    {
        // for API of version 1

        internal static IRequestable impl = null;
        /// <summary>
        /// Set only when the chosen backend also implements INotifiable; NotifyResponse drops
        /// messages while it is null.
        /// </summary>
        internal static INotifiable notifyReceiver = null;

        // INITIALIZERS

        public static void Initialize()
        {
            // On Android the asynchronous backend is tried first, and the native one is the
            // fallback when Create returns null; in the Windows editor NZSharedData.UseSimulation
            // selects the dummy backend with canned responses.
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    impl = InterfaceBrokerIos.Create();
                    break;

                case RuntimePlatform.Android:
                    impl = InterfaceBrokerAsync.Create();
                    if (impl == null)
                    {
                        impl = InterfaceBrokerNative.Create();
                    }
                    break;

                case RuntimePlatform.WindowsEditor:
                    if (NZSharedData.UseSimulation)
                    {
                        impl = new InterfaceBrokerDummy();
                    }
                    else
                    {
                        impl = InterfaceBrokerNative.Create();
                    }
                    break;

                default:
                    impl = InterfaceBrokerNative.Create();
                    break;
            }

            notifyReceiver = impl as INotifiable;

            NZDebug.Verbose("impl : " + impl.GetType().Name);
            if (notifyReceiver != null)
            {
                NZDebug.Verbose("receiver : " + notifyReceiver.GetType().Name);
            }
            else
            {
                NZDebug.Verbose("receiver not found");
            }
        }

        // REQUESTERS

        /// <summary>
        /// notice callback is asynchronous
        /// </summary>
        public static void Request<T>(NZRequestContext<T> ctx, NZRawRequest request, Action<NZRawResult> _callback)
        {
            // The random id only ties the request log line to its response log line; it is not
            // used for routing.
            var requestId = new System.Random().Next();
            var tid = Thread.CurrentThread.ManagedThreadId;
            NZDebug.Verbose("request[rid" + requestId + "][tid" + tid + "] : " + request.BuildForProtocolV1());

            if (impl == null)
            {
                NZDebug.Warning("InterfaceBroker::Request - not initialized, request ignored");
                // The two-argument Request catches this and produces a ClientException result into
                // the context's future.
                throw new InvalidOperationException("ValrinorSDK not initialized");
            }

            // Wraps the caller's callback so every response is logged under the same id before
            // being passed on.
            Action<NZRawResult> callback = delegate(NZRawResult response)
            {
                NZDebug.Verbose("response[rid" + requestId + "] : " + response.rawstring);

                if (_callback != null)
                {
                    _callback(response);
                }
                else
                {
                    NZDebug.Verbose("Callback -> null");
                }
            };

            if (impl.isAsyncSupported)
            {
                impl.AsynchronousRequest(ctx, request, callback);
            }
            else
            {
                // send valid requests to thread pool

                if (ctx.uri.Contains(".get") || ctx.uri.Contains(".is"))
                {
                    // Uris containing ".get" or ".is" anywhere are answered inline, so the
                    // callback runs on the calling thread before Request returns; for example
                    // "user.getName" runs inline while "user.login" goes through Async.
                    callback(impl.SynchronousRequest(ctx, request));
                }
                else
                {
                    // Uses the callback overload of Async.RunAsync, so this callback is queued
                    // through QueueOnMainThread after the backend replies.
                    Async.RunAsync(() => impl.SynchronousRequest(ctx, request), callback);
                }
            }
        }

        /// <summary>
        /// API helper for V1
        /// </summary>
        /// <hide/>
        public static void RegisterNotiHandler(string uri, Action<NZRawResult> callback)
        {
            NZDebug.Verbose("InterfaceBroker::RegisterNotiHandler - " + uri);
            // Requires Initialize to have set impl; the registration is handed directly to the
            // backend.
            impl.RegisterNotiHandler(uri, callback);
        }

        /// <summary>
        /// API helper for V1
        /// </summary>
        /// <hide/>
        public static void UnregisterNotiHandler(string uri)
        {
            NZDebug.Verbose("InterfaceBroker::UnregisterNotiHandler - " + uri);
            impl.UnregisterNotiHandler(uri);
        }

        public static void DowngradeProtocol()
        {
        }

        /// <summary>
        /// 서버로부터 비동기로 들어오는 응답을 처리하기 위한 함수입니다.
        /// 웹소켓을 지원하지 않는 플랫폼을 위한 폴백용 함수입니다.
        /// </summary>
        public static void NotifyResponse(string response)
        {
            // Messages that arrive before Initialize, or for a backend that is not INotifiable,
            // are logged and dropped.
            if (notifyReceiver == null)
            {
                NZDebug.Warning("NotifyReceiver -> null : " + response);
                return;
            }

            notifyReceiver.OnResponse(response);
        }

        // 공개해서는 안됩니다.
        public static void Request<T>(NZRequestContext<T> ctx, Action<NZRawResult> callback)
        {
            // The context's uri becomes the scheme and its argument dictionary becomes the
            // content.
            var request = new NZRawRequest
            {
                scheme = ctx.uri,
                content = ctx.args,
            };
            try
            {
                Request(ctx, request, callback);
            }
            catch (Exception e)
            {
                NZDebug.Exception(e);

                // futureWithContent is checked first; the RequestAsync overloads set exactly one
                // of the two, so the matching result type is produced.
                if (ctx.futureWithContent != null)
                {
                    ctx.futureWithContent.Produce(
                        new NZResult<T>(NZResult.NZResultCode.ClientException, e.ToString()));
                }
                else if (ctx.futureWithoutContent != null)
                {
                    ctx.futureWithoutContent.Produce(
                        new NZResult(NZResult.NZResultCode.ClientException, e.ToString()));
                }
            }
        }

        public static Future<NZResult<T>> Request<T>(string uri, Func<Dictionary<string, object>> initializer, Func<int, string, Dictionary<string, object>, T> responseHandler, Action<NZResult> exceptionHandler = null)
        {
            // The generic Request is RequestAsync with no completion callback.
            return RequestAsync(uri, initializer, responseHandler, exceptionHandler, null);
        }

        public static Future<NZResult<T>> RequestAsync<T>(string uri, Func<Dictionary<string, object>> initializer, Func<int, string, Dictionary<string, object>, T> responseHandler, Action<NZResult> exceptionHandler, Action<NZResult<T>> callback)
        {
            // result is created up front and filled in by the response lambda; the same instance
            // goes to the callback and to the Future.
            var result = new NZResult<T>();
            var ft = new Future<NZResult<T>>();

            // initializer runs on the caller's thread while the context is built, before anything
            // is sent; an exception from it leaves RequestAsync before any Future is returned.
            var context = new NZRequestContext<T>
            {
                uri = uri,
                args = initializer(),
                callback = callback,
                futureWithContent = ft,
            };
            Request(context, rawResult =>
            {
                try
                {
                    result.code = rawResult.code;
                    result.description = rawResult.description;
                    // responseHandler turns the code, description and raw content dictionary into
                    // the typed content; if it throws, code and description are overwritten below
                    // and content stays unset.
                    result.content = responseHandler(result.code, result.description, rawResult.content);
                }
                catch (Exception e)
                {
                    // When an exceptionHandler is supplied, the result is marked as a client
                    // exception and passed to that handler instead of being logged.
                    if (exceptionHandler == null)
                    {
                        // The description joins uri and message with CRLF, so uri "user.get" and
                        // message "boom" give "user.get\r\nboom".
                        result.code = NZResult.NZResultCode.ClientException;
                        result.description = uri + "\r\n" + e.Message;

                        // Without an exceptionHandler, the failure is recorded through
                        // SendAPIErrorLog and also written to the Unity console.
                        SendAPIErrorLog(uri, result);

                        Debug.LogException(e);
                    }
                    else
                    {
                        result.code = NZResult.NZResultCode.ClientException;
                        result.description = uri + "\r\n" + e.Message;
                        exceptionHandler(result);
                    }
                }

                // The callback runs before the Future is produced, and both see the same result
                // object.
                if (callback != null)
                {
                    callback(result);
                }
                ft.Produce(result);
            });
            return ft;
        }


        public static Future<NZResult> Request(string uri, Func<Dictionary<string, object>> initializer, Action<NZResult> exceptionHandler = null)
        {
            // Passing null for the response handler lands on the non-generic RequestAsync with an
            // Action<int, string> handler, since no type argument can be inferred for the generic
            // one.
            return RequestAsync(uri, initializer, null, exceptionHandler, null);
        }

        public static Future<NZResult> RequestAsync(string uri, Func<Dictionary<string, object>> initializer, Action<NZResult> exceptionHandler, Action<NZResult> callback)
        {
            return RequestAsync(uri, initializer, null, exceptionHandler, callback);
        }

        /// <summary>
        /// With four arguments this resolves to the overload taking exceptionHandler and callback,
        /// so onResponse becomes the completion callback and no exception handler is set.
        /// </summary>
        public static Future<NZResult> RequestAsync(string uri, Func<Dictionary<string, object>> initializer, Action<NZResult> onResponse)
        {
            return RequestAsync(uri, initializer, null, onResponse);
        }

        public static Future<NZResult> Request(string uri, Func<Dictionary<string, object>> initializer, Action<int, string> responseHandler, Action<NZResult> exceptionHandler)
        {
            return RequestAsync(uri, initializer, responseHandler, exceptionHandler, null);
        }

        public static Future<NZResult> RequestAsync(string uri, Func<Dictionary<string, object>> initializer, Action<int, string> responseHandler, Action<NZResult> exceptionHandler, Action<NZResult> callback)
        {
            var result = new NZResult();
            var ft = new Future<NZResult>();

            // object fills the context's type parameter because this path has no typed content;
            // the callback is adapted to the context's callback type.
            var context = new NZRequestContext<object>
            {
                uri = uri,
                args = initializer(),
                callback = callback == null ? null : (Action<NZResult<object>>)(x => { callback(x); }),
                futureWithoutContent = ft,
            };
            Request(context, rawResult =>
            {
                try
                {
                    result.code = rawResult.code;
                    result.description = rawResult.description;
                    // The response handler is optional here and only sees code and description;
                    // the raw content is never read.
                    if (responseHandler != null)
                    {
                        responseHandler(result.code, result.description);
                    }
                }
                catch (Exception e)
                {
                    if (exceptionHandler == null)
                    {
                        result.code = NZResult.NZResultCode.ClientException;
                        result.description = uri + "\r\n" + e.Message;

                        SendAPIErrorLog(uri, result);

                        Debug.LogException(e);
                    }
                    else
                    {
                        result.code = NZResult.NZResultCode.ClientException;
                        result.description = uri + "\r\n" + e.Message;
                        exceptionHandler(result);
                    }
                }

                if (callback != null)
                {
                    callback(result);
                }
                ft.Produce(result);
            });
            return ft;
        }

        public static void RegisterNotiHandler(string uri, Action<int, string, Dictionary<string, object>> responseHandler)
        {
            // Adapts the three-argument handler to the raw-result form by unpacking code,
            // description and content.
            RegisterNotiHandler(uri, (result) =>
            {
                responseHandler(result.code, result.description, result.content);
            });
        }

        private static void SendAPIErrorLog(string uri, NZResult result)
        {
            if (uri.Contains("SendLog")) // not to send error occurred by sending log
                return;

            NZDebug.Debug("InterfaceBroker::SendAPIErrorLog : " + uri);

            // The log entry is named "unityAPIError" and keyed by uri, with code and description
            // nested under "result".
            NZLogBucket.WriteBasicLog("unityAPIError", uri, "", new Dictionary<string, object>{
                { "result", new Dictionary<string, object>
                    {
                        { "code", result.code },
                        { "description", result.description },
                    }
                },
            });
        }
    }
}
