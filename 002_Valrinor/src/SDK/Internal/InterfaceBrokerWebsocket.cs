using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using Valrinor.Base;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace Valrinor.SDK.Internal
{
    internal class InterfaceBrokerWebsocket : IRequestable
    {
        /// <summary>
        /// One instance is built per WebSocket connection, by the factory lambda given to
        /// AddWebSocketService.
        /// </summary>
        public class NZNativeSession : WebSocketBehavior
        {
            private InterfaceBrokerWebsocket parent { get; set; }
            private bool isAuthorized { get; set;}

            public NZNativeSession(InterfaceBrokerWebsocket parent)
            {
                this.parent = parent;
            }

            public void SendRequest(NZRawRequest request)
            {
                string content = request.BuildForProtocolV2();
                NZDebug.Verbose(content);
                this.Send(content);

            }

            protected override void OnOpen()
            {
                NZDebug.Verbose("InterfaceBrokerWebsocket::OnOpen");
                // Each open replaces parent.client, so requests always go to the most recent
                // connection.
                parent.client = this;
                // Releases the WaitOne in Initialize. The event resets automatically, so one open
                // releases one waiter.
                parent.initializedEvent.Set();
                this.isAuthorized = false;
            }

            protected override void OnMessage(MessageEventArgs e)
            {
                NZDebug.Verbose("InterfaceBrokerWebsocket::OnMessage - " + e.Data);

                try
                {
                    // A frame that fails to parse becomes a ClientException result with a null
                    // scheme and txNo 0. It therefore takes the response path and is normally
                    // dropped as an unknown txNo.
                    var result = NZRawResult.CreateFromProtocolV2(e.Data);

                    if (result.isNotiMessage)
                    {
                        parent.OnNotiMessage(result);
                    }
                    else
                    {
                        parent.OnResponseMessage(result);
                    }
                }
                catch (Exception exception)
                {
                    //response 처리 중 예외 발생
                    NZDebug.Error("Failed to create NZRawResult from response");
                    NZDebug.Error(e.Data);
                    NZDebug.Exception(exception);
                }
            }


            protected override void OnClose(CloseEventArgs e)
            {
            }
        }

        /// <summary>
        /// The port is static, so the value picked by the last SetupServer call is the one sent to
        /// the plugin.
        /// </summary>
        private static int websocketPort;
        private static readonly string targetKlassName = "com.drararen.valrinor.broker.InterfaceBrokerManager";
        private static DynamicAndroidJavaClass unity;
        private static DynamicAndroidJavaClass plugin;
        private static System.Object activity;
        /// <summary>
        /// The counter is static and never reset, so the three-failure limit counts failures across
        /// every Create call in the process.
        /// </summary>
        private static int retryCount = 0;

        private bool initialized = false;

        public bool isAsyncSupported { get { return true; } }
        public string protocolVersion { get { return ProtocolVersion.V2; } }

        public static InterfaceBrokerWebsocket Create()
        {
            InterfaceBrokerWebsocket impl = new InterfaceBrokerWebsocket();
            
            // Returns null whenever setup, connection or the wait fails, so callers must check the
            // result.
            if(impl.Initialize() == true)
            {
                return impl;
            }
            return null;
        }

        private Dictionary<int, Action<NZRawResult>> pendingRequests { get; set; }
        private Dictionary<string, Action<NZRawResult>> notiHandlers { get; set; }

        private NZNativeSession client { get; set; }
        private AutoResetEvent initializedEvent { get; set; }
        
        private bool SetupServer()
        {
            while (true)
            {
                // Unity's integer Range excludes the upper bound, so the port falls between 10000
                // and 41999.
                websocketPort = UnityEngine.Random.Range(10000, 42000);
                NZDebug.Verbose("InterfaceBrokerWebSocket::SetupServer - PORT " + websocketPort + ", RETRY " + retryCount);

                WebSocketServer webSocketServer = new WebSocketServer(websocketPort);
                // The factory captures this broker so that every new session can reach its parent.
                webSocketServer.AddWebSocketService<NZNativeSession>("/", () => new NZNativeSession(this));

                try
                {
                    webSocketServer.Start();
                }
                catch (SocketException se)
                {
                    NZDebug.Warning("SocketException " + se.Message);
                    retryCount++;
                    // Only a SocketException from Start leads to a retry with a fresh random port.
                    // The third failure overall ends setup.
                    if (retryCount >= 3)
                    {
                        NZDebug.Warning("InterfaceBrokerWebSocket::SetupServer - Setup failed");
                        return false;
                    }
                    continue;
                }
                NZDebug.Verbose("InterfaceBrokerWebSocket::SetupServer - PORT " + webSocketServer.Port + ", LISTENEING " + webSocketServer.IsListening);

                return true;
            }
        }

        private bool Initialize()
        {
            // System.Diagnostics assertions only run in builds that define DEBUG.
            Debug.Assert(initialized == false);
            Debug.Assert(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android);

            NZDebug.Verbose("InterfaceBrokerWebSocket::Initialize");

            try
            {
                // The event is created before the plugin is asked to connect. If OnOpen fires
                // before WaitOne starts, the event keeps the signal until it is waited on.
                initializedEvent = new AutoResetEvent(false);

                unity = new DynamicAndroidJavaClass("com.unity3d.player.UnityPlayer");
                plugin = new DynamicAndroidJavaClass(targetKlassName);
                activity = unity.GetStatic("currentActivity", DynamicAndroidJavaClass.GetAndroidJavaObjectType());

                SetupServer();

                object[] uri = new object[] { activity, "ws://localhost:" + websocketPort + "/" };
                NZDebug.Verbose("JNINative::Initialize - Invoke(" + uri[1] + ")");
                bool result = plugin.CallStatic<bool>("initialize", uri);
                NZDebug.Verbose("JNINative::Initialize - " + result);

                if(result == false)
                {
                    return false;
                }

                NZDebug.Verbose("InterfaceBrokerWebSocket::Initialize - Begin Wait");
                // Blocks the calling thread for at most 3000 ms while waiting for OnOpen.
                if (initializedEvent.WaitOne(3000) == false)
                {
                    NZDebug.Verbose("InterfaceBrokerWebSocket::Initialize - Wait timeout");
                    return false;
                }
                NZDebug.Verbose("InterfaceBrokerWebSocket::Initialize - End Wait");

                // The dictionaries exist only after a successful wait, so requests and handler
                // registration need Create to have returned a non-null broker.
                pendingRequests = new Dictionary<int, Action<NZRawResult>>();
                notiHandlers = new Dictionary<string, Action<NZRawResult>>();

                initialized = true;
                return true;
            }
            catch(Exception e)
            {
                NZDebug.Exception(e);
            }
            return false;
        }

        public void AsynchronousRequest<T>(NZRequestContext<T> ctx, NZRawRequest req, Action<NZRawResult> callback)
        {
            pendingRequests.Lock("InterfaceBrokerWebSocket::AsynchronousRequest", () =>
            {
                // Overwrites any callback already stored under the same txNo without a warning,
                // unlike RequestPool.
                pendingRequests[req.txNo] = callback;
            });

            // The callback is stored before sending, so a fast reply finds it.
            client.SendRequest(req);
        }

        public void RegisterNotiHandler(string uri, Action<NZRawResult> callback)
        {
            notiHandlers.Lock("InterfaceBrokerWebSocket::RegisterNotiHandler", () =>
            {
                if (notiHandlers.ContainsKey(uri))
                {
                    NZDebug.Warning("InterfaceBrokerWebSocket::RegisterNotiHandler - uri(" + uri + ") already registered.");
                }

                notiHandlers[uri] = callback;
            });
        }

        public void UnregisterNotiHandler(string uri)
        {
            notiHandlers.Lock("InterfaceBrokerWebSocket::UnregisterNotiHandler", () =>
            {
                if (!notiHandlers.ContainsKey(uri))
                {
                    NZDebug.Warning("InterfaceBrokerWebSocket::RegisterNotiHandler - uri(" + uri + ") not registered.");
                }

                notiHandlers.Remove(uri);
            });
        }

        public void UnregisterNotiHandlers()
        {
            notiHandlers.Lock("InterfaceBrokerWebSocket::UnregisterNotiHandler", () =>
            {
                notiHandlers.Clear();
            });
        }

        public NZRawResult SynchronousRequest<T>(NZRequestContext<T> ctx, NZRawRequest req)
        {
            throw new NotSupportedException("InterfaceBrokerWebSocket::SynchronousRequest - not supported");
        }

        internal void OnNotiMessage(NZRawResult result)
        {
            NZApplication.asyncManager.QueueOnMainThread(() =>
            {
                // The handler runs on the main thread while the dictionary lock is held.
                notiHandlers.Lock("InterfaceBrokerWebSocket::OnNotiMessage", () =>
                {
                    if (notiHandlers.ContainsKey(result.scheme))
                    {
                        notiHandlers[result.scheme](result);
                    }
                    else
                    {
                        NZDebug.Warning("InterfaceBrokerWebSocket::OnNotiMessage - Unregistered uri " + result.scheme);
                    }
                });
            });
        }

        internal void OnResponseMessage(NZRawResult result)
        {
            //웹소켓서버 스레드에서 호출됨
            Action<NZRawResult> callback = null;

            pendingRequests.Lock("InterfaceBrokerWebSocket::OnResponseMessage", () =>
            {
                // An unknown txNo, such as a second reply after the first one removed the entry,
                // is logged and dropped.
                if (!pendingRequests.ContainsKey(result.txNo))
                {
                    NZDebug.Error("InterfaceBrokerWebSocket::OnResponseMessage - invalid txNo");
                    return;
                }

                callback = pendingRequests[result.txNo];
                pendingRequests.Remove(result.txNo);
            });

            // callback is null both when the txNo was missing and when a null callback was
            // registered.
            if (callback == null)
            {
                NZDebug.Error("InterfaceBrokerWebSocket::OnResponseMessage - callback -> null!");
                return;
            }

            NZApplication.asyncManager.QueueOnMainThread(() =>
            {
                callback(result);
            });
        }
    }
}
