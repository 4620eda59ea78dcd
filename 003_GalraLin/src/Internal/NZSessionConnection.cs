/*
 * Wraps one WebSocket connection that carries request/response transactions and push messages.
 * Open replaces any earlier socket, connects in the background and answers its callback once, on
 * the main thread, from whichever of OnOpen, OnError or OnClose fires for it. Send records each
 * request that has a callback under its transaction number and starts a timer. OnMessage parses
 * every frame as a uri, header and body array, then either fans push messages out to listeners or
 * matches header txNo to a pending transaction. OnTimeout and ResetTransactions fail leftovers
 * with 2001.
 */
using System;
using System.Collections.Generic;

using GalraLin.Common;
using GalraLin.SDK;
using WebSocketSharp;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace GalraLin.Internal
{
    public sealed class NZSessionConnection
    {
        /// <summary>
        /// Called for the push URIs and, in a game session, for replies whose txNo matches no
        /// pending transaction.
        /// </summary>
        private List<Action<string, Dictionary<string, object>>> onlinePushListenerList;
        /// <summary>
        /// Keyed by transaction number. Only requests sent with a callback are added, and an entry
        /// leaves on its reply, on its timeout, or when ResetTransactions swaps in a new
        /// dictionary.
        /// </summary>
        private Dictionary<int, NZTransaction> transactions;

        public bool isGameSession
        {
            get;
            private set;
        }
        //전체 세션에 대한 authorized 여부. gameSession에선 server login 결과에 따라 결정된다.
        public bool isAuthorized
        {
            get; set;
        }

        WebSocket ws;
        /// <summary>
        /// Set under lock(this) by Open. OnOpen, OnError and OnClose each check it under the same
        /// lock and queue a main-thread call that invokes it and then clears it.
        /// </summary>
        Action<NZResult> openCallback;

        internal NZSessionConnection(bool isGameSession=false)
        {
            transactions = new Dictionary<int, NZTransaction>();
            onlinePushListenerList = new List<Action<string, Dictionary<string, object>>>();
            this.isGameSession = isGameSession;
        }

        /// <summary>
        /// A live socket is enough for an ordinary session; a game session additionally needs the
        /// login reply to have set isAuthorized.
        /// </summary>
        public bool IsOpen()
        {
            if (ws == null || !ws.IsAlive)
                return false;

            //게임세션의 경우 authorized 되어있지 않은 경우 open 상태라고 말할 수 없음.
            if (isGameSession && !isAuthorized)
                return false;
            
            return true;
        }
        
        public void Open(string serverAddress, Action<NZResult> callback)
        {
            // Only the part before '?' is logged, which keeps the prereq query and its login
            // fields out of the log.
            NZDebug.Verbose("NZSessionConnection::Open : " + (serverAddress == null ? null : serverAddress.Split('?')[0]));

            // Close runs first, so the old socket's pending transactions fail with 2001 and its
            // close is started before the new socket exists.
            Close();

            ws = new WebSocket(serverAddress);

            ws.OnOpen += OnOpen;
            ws.OnMessage += OnMessage;
            ws.OnError += OnError;
            ws.OnClose += OnClose;

            lock(this)
            {
                // Stored before Connect is started below, so no open, error or close event can
                // arrive before the callback is in place.
                openCallback = callback;
            }

            NZDebug.Verbose("WebSocket::ConnectAsync : begin");
            // For secure addresses the server certificate is accepted only when no SSL policy
            // errors were reported.
            if (ws.IsSecure) ws.SslConfiguration.ServerCertificateValidationCallback += (a, b, c, d) => { return d == SslPolicyErrors.None; };
            ws.Log.Level = LogLevel.Trace;
            ws.Log.Output = ((a, b) =>
            {
                NZDebug.Verbose(a.Message);
            });
            // Connect runs on the async manager, so Open returns at once and the result arrives
            // only through the callback.
            NZCore.instance.asyncManager.RunAsync(ws.Connect);
        }

        void OnClose(object sender, CloseEventArgs e)
        {
            NZDebug.Verbose("WebSocket::OnClose - " + e.WasClean.ToString() + " / " + e.Reason);
            // A refused connect or a bad handshake fires only OnClose, so the current socket's
            // close answers a pending open as OnError does. An earlier socket's close is ignored.
            lock(this)
            {
                if (openCallback != null && sender == ws)
                {
                    NZCore.instance.asyncManager.QueueOnMainThread(() =>
                    {
                        openCallback(new NZResult(1001, e.Reason));
                        openCallback = null;
                    });
                }
            }
        }

         /// <summary>
         /// Pending transactions fail first. The socket is then closed on a background task while
         /// the field is cleared at once, so IsOpen reports false straight away. The handlers stay
         /// attached to the old socket, which is why OnClose compares sender with ws.
         /// </summary>
         public void Close()
        {
            ResetTransactions();

            if (ws != null)
            {
                NZDebug.Debug("WebSocket::CloseSessionAsync : " + ws.Url.GetLeftPart(UriPartial.Path));
                NZCore.instance.asyncManager.RunAsync(ws.Close);
            }
            ws = null;
        }

        /// <summary>
        /// The dictionary is swapped before any callback runs, so later replies or timeouts for the
        /// old numbers find nothing and are dropped. Timers stop at once on this thread. The
        /// callbacks then get 2001 with null content on the main thread, each in its own try, so
        /// one throwing callback does not stop the rest.
        /// </summary>
        public void ResetTransactions()
        {
            Dictionary<int, NZTransaction> oldTransactions = transactions;
            transactions = new Dictionary<int, NZTransaction>();

            foreach (var kvp in oldTransactions)
            {
                NZTransaction item = kvp.Value;
                item.StopTimeoutTimer();
            }

            NZCore.instance.RunOnMainThread(() =>
            {
                foreach (var kvp in oldTransactions)
                {
                    NZTransaction item = kvp.Value;
                    Action<NZResult, Dictionary<string, object>> tmpCallback = item.callback;
                    if (tmpCallback != null)
                    {
                        try
                        {
                            tmpCallback(new NZResult(2001), null);
                        }
                        catch (Exception e)
                        {
                            NZDebug.Exception(e);
                        }
                    }
                    item.StopTimeoutTimer();
                }
            });
        }
        
        /// <summary>
        /// Success is reported as 200 with an empty message. An open event with no pending callback
        /// is only logged.
        /// </summary>
        void OnOpen(object sender, EventArgs eventArgs)
        {
            NZDebug.Debug("NZSessionConnection::OnOpen : " + eventArgs.ToString());
            lock(this)
            {
                if (openCallback != null)
                {
                    NZCore.instance.asyncManager.QueueOnMainThread(() =>
                    {
                        openCallback(new NZResult(200, ""));
                        openCallback = null;
                    });
                }
                else
                    NZDebug.Warning("NZSessionConnection::OpenCallback -> null");
            }
        }

        /// <summary>
        /// Compared case-insensitively with a frame's uri; either version sends the frame to the
        /// push listeners.
        /// </summary>
        static readonly string keyOnlinePushMessageUri_v1 = "push://v1/online/onMessage";
        static readonly string keyOnlinePushMessageUri_v2 = "push://v2/online/onMessage";

        /// <summary>
        /// Each frame must parse as a JSON array of uri, header object and body object. Any other
        /// shape throws inside the try and is only logged.
        /// </summary>
        void OnMessage(object sender, MessageEventArgs messageEventArgs)
        {
            //airplane에서 오는 json string을 NZJson으로 한번 파싱해서 Dictionary<string,object>로 만들어서 다시 NZJson으로 stringifying하다보니
            //long 같은 타입은 int64로 바뀌게 된다. 이는 게임서버 등에서 timestamp를 long형으로 쓸때 문제가 될수도 있음.
            NZDebug.Debug("NZSessionConnection::OnMessage : " + messageEventArgs.Data);

            string strJson = messageEventArgs.Data;
            try
            {
                List<object> jsonResponse = NZJson.JsonToObject<List<object>>(strJson);
                string uri = (string)jsonResponse[0];
                Dictionary<string, object> header = (Dictionary<string, object>)jsonResponse[1];
                Dictionary<string, object> body = (Dictionary<string, object>)jsonResponse[2];

                
                //online push는 goto 주소가 따로 만들어져 있으므로 goto 주소로 구분.
                if (uri.Equals(NZSessionConnection.keyOnlinePushMessageUri_v1, StringComparison.OrdinalIgnoreCase)
                 || uri.Equals(NZSessionConnection.keyOnlinePushMessageUri_v2, StringComparison.OrdinalIgnoreCase))
                {
                    // Walks the live list on the socket's event thread and queues one main-thread
                    // call per listener, each wrapped in its own try.
                    foreach (Action<string, Dictionary<string, object>> item in onlinePushListenerList)
                    {
                        Action<string, Dictionary<string, object>> listener = item;
                        NZCore.instance.RunOnMainThread(() =>
                        {
                            if (listener != null)
                            {
                                try
                                {
                                    listener(uri, body);
                                }
                                catch (Exception e)
                                {
                                    NZDebug.Exception(e);
                                }
                            }
                        });
                    }
                }
                else
                {
                    // Everything after parsing, including the login check and the transaction
                    // lookup, runs on the main thread.
                    NZCore.instance.RunOnMainThread(() =>
                    {
                        //GameServer's login response.
                        if (uri == "session://v2/app/login" && body.ContainsKey("status"))
                        {
                            // A non-200 status is only logged and isAuthorized is left as it was,
                            // so a game session that was never authorized keeps reporting IsOpen
                            // false.
                            if ((Int64)body["status"] == 200L)
                            {
                                isAuthorized = true;
                                NZDebug.Debug("NZGameSession::Authorized");
                            }
                            else
                            {
                                NZDebug.Error("NZGameSession::Authorization failed : " + body["status"].ToString());
                            }
                        }

                        //cros response. (request-response)
                        if (header.ContainsKey("txNo"))
                        {
                            Int64 txNo = (Int64)header["txNo"];
                            // Receivers find the transaction number inside the body as an int. For
                            // example, header txNo 42 adds body txNo 42.
                            body.Add("txNo", (int)txNo);
                            if (transactions.ContainsKey((int)txNo))
                            {
                                NZTransaction item = transactions[(int)txNo];
                                if (item != null)
                                {
                                    Action<NZResult, Dictionary<string, object>> tmpCallback = item.callback;
                                    item.StopTimeoutTimer();
                                    transactions.Remove((int)txNo);

                                    // A matched reply that lacks either status or desc still stops
                                    // the timer and removes the transaction, but its callback is
                                    // not called. content stays null when the body has none.
                                    if (tmpCallback != null && body.ContainsKey("status") && body.ContainsKey("desc"))
                                    {
                                        Int64 result = (Int64)body["status"];
                                        string message = (string)body["desc"];
                                        Dictionary<string, object> content = null;
                                        if (body.ContainsKey("content"))
                                            content = (Dictionary<string, object>)body["content"];

                                        try
                                        {
                                            tmpCallback(new NZResult((int)result, message), content);
                                        }
                                        catch (Exception e)
                                        {
                                            NZDebug.Exception(e);
                                        }
                                    }
                                }
                            }
                            //body has trans no but transactions doesn't have.
                            else if (isGameSession)
                            {
                                NZDebug.Debug("GameServerMessage : " + uri);
                                foreach (Action<string, Dictionary<string, object>> item in new List<Action<string, Dictionary<string, object>>>(onlinePushListenerList))
                                {
                                    try
                                    {
                                        item(uri, body);
                                    }
                                    catch (Exception e)
                                    {
                                        NZDebug.Exception(e);
                                    }
                                }
                            }
                        }
                    });
                }
            }
            catch (Exception e)
            {
                NZDebug.Exception(e);
            }
        }

        /// <summary>
        /// Errors that arrive after the open has been answered are only logged.
        /// </summary>
        void OnError(object sender, ErrorEventArgs errorEventArgs)
        {
            NZDebug.Error("NZSessionConnection::OnError : " + errorEventArgs.Message);
            lock(this)
            {
                if (openCallback != null)
                {
                    NZCore.instance.asyncManager.QueueOnMainThread(() =>
                    {
                        openCallback(new NZResult(1001, errorEventArgs.Message));
                        openCallback = null;
                    });
                }
            }
        }

        public void SendPing()
        {
            try
            {
                NZDebug.Debug("NZSessionConnection::SendPing()");
                bool result = true;
                NZDebug.Debug("NZSessionConnection::SendPing() result : " + (result ? "true" : "false"));
            }
            catch (Exception e)
            {
                NZDebug.Exception(e);
            }
        }

        /// <summary>
        /// The transaction number comes from NZTransaction. Registering before ws.Send means that a
        /// fast reply can already find the entry. Requests without a callback are sent but neither
        /// recorded nor timed.
        /// </summary>
        public void Send(NZSessionRequest request, Action<NZResult, Dictionary<string, object>> callback)
        {
            try
            {
                NZTransaction transaction = new NZTransaction(request, callback);
                if (callback != null)
                {
                    transactions[transaction.transactionNo] = transaction;
                    NZDebug.Verbose("transaction registered : " + transaction);
                }

                string requestString = transaction.request.RequestString();

                NZDebug.Debug("NZSessionConnection::Send(" + requestString + ")");

                ws.Send(requestString);

                if (callback != null)
                {
                    // Started after the send, so the limit counts from when the frame was handed
                    // to the socket.
                    transaction.StartTimeoutTimer(OnTimeout);
                }
            }
            catch (Exception e)
            {
                NZDebug.Exception(e);
            }
        }

        /// <summary>
        /// The ContainsKey check on the main thread means that a transaction already answered, or
        /// swapped out by ResetTransactions, is not failed a second time.
        /// </summary>
        void OnTimeout(NZTransaction transaction)
        {
            try
            {
                NZDebug.Error("NZSessionConnection::OnTimeout(" + transaction + ")");
                NZCore.instance.RunOnMainThread(() =>
                {
                    var transactionNo = transaction.transactionNo;
                    if (transactions.ContainsKey((int)transactionNo))
                    {
                        Action<NZResult, Dictionary<string, object>> tmpCb = transaction.callback;
                        if (tmpCb != null)
                        {
                            try
                            {
                                tmpCb(new NZResult(2001), null);
                            }
                            catch (Exception e)
                            {
                                NZDebug.Exception(e);
                            }
                        }
                    }
                    transactions.Remove(transactionNo);
                });
            }
            catch (Exception e)
            {
                NZDebug.Exception(e);
            }
        }

        /// <summary>
        /// Duplicates are allowed, and such a listener is called once per entry;
        /// RemoveOnlinePushListener takes out one entry each time.
        /// </summary>
        public void AddOnlinePushListener(Action<string,Dictionary<string,object>> listener)
        {
            try
            {
                onlinePushListenerList.Add(listener);
            }
            catch (Exception e)
            {
                NZDebug.Exception(e);
            }
        }


        public void RemoveOnlinePushListener(Action<string,Dictionary<string,object>> listener)
        {
            try
            {
                onlinePushListenerList.Remove(listener);
            }
            catch (Exception e)
            {
                NZDebug.Exception(e);
            }
        }

    }
}
