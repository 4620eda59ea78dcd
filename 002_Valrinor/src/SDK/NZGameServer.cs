/*
 * Static gateway to the game server. A request is packed into a dictionary and sent through
 * InterfaceBroker to GameServer.request, and its result is either returned from Acquire or handed
 * to a callback. Two listener lists receive server messages and connection-state notices. Each
 * register call adds the listener and hooks a notification handler that unpacks every notice's
 * payload and invokes a snapshot of the matching list. The listener lists are static and shared by
 * all callers. Adding, removing, clearing and dispatching all go through NZLockGuard.Lock on the
 * list itself.
 */
using System;
using System.Collections.Generic;

using Valrinor.Base;

namespace Valrinor.SDK
{
    public sealed class NZGameServer
    {
        private static List<Action<string, Dictionary<string, object>>> messageListeners = new List<Action<string, Dictionary<string, object>>>();
        private static List<Action<NZGameServerState, NZResult>> connectionListeners = new List<Action<NZGameServerState, NZResult>>();

        public enum NZGameServerState
        {
            Connected,
            Disconnected,
            ConnectionFailed,
        }

        /// <summary>
        /// Set to true by the first register call of the matching kind and never reset in this
        /// class.
        /// </summary>
        private static bool messageRegistered = false;
        private static bool connectionRegistered = false;

        /// <summary>
        /// 준비중
        /// </summary>
        private static Internal.Future<NZResult<Dictionary<string, object>>> _Request(
              string uri
            , Dictionary<string, object> header
            , Dictionary<string, object> body
            , long timeout
            , Action<NZResult<Dictionary<string, object>>> callback)
        {
            //상용화 가능한 로그
            using (new Valrinor.Internal.Logger())
            {
                // The first lambda builds the payload with the uri, header, body and timeout. The
                // second maps (code, description, contents) to the response dictionary.
                return Internal.InterfaceBroker.RequestAsync(
                    "Valrinor://GameServer.request",
                    () =>
                    {
                        return new Dictionary<string, object>()
                            { { "uri", uri}
                            , { "header", header}
                            , { "body", body}
                            , { "timeout", timeout}
                            };
                    }
                    , (code, description, contents) =>
                    {
                        // On success the result is contents["response"], with txNo copied in when
                        // present; Add throws if response already holds a txNo key. Any other code
                        // yields null, so callers must check the NZResult code before reading the
                        // value.
                        if (code == NZResult.NZResultCode.Success)
                        {
                            var response = (Dictionary<string, object>)contents["response"];

                            if (contents.ContainsKey("txNo"))
                            {
                                response.Add("txNo", contents["txNo"]);
                            }
                            return response;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    , null
                    , callback
                );
            }
        }

        /// <summary>
        /// 準備中
        /// </summary>
        public static NZResult<Dictionary<string, object>> Request(
              string uri
            , Dictionary<string, object> header
            , Dictionary<string, object> body
            , long timeout)
        {
            // Synchronous form: it passes no callback and returns the future's Acquire(false)
            // result.
            return _Request(uri, header, body, timeout, null).Acquire(false);
        }

        /// <summary>
        /// 준비중
        /// </summary>
        public static void Request(
              string uri
            , Dictionary<string, object> header
            , Dictionary<string, object> body
            , long timeout
            , Action<NZResult<Dictionary<string, object>>> callback)
        {
            // The future is discarded here, so the result reaches the caller only through
            // callback.
            _Request(uri, header, body, timeout, callback);
        }

        /// <summary>
        /// 게임서버로부터 전송되는 게임메시지를 처리하는 핸들러입니다.
        /// 게임서버로부터 전송되는 모든 메시지는 각각의 Nuzlocke 인터페이스 이름과 함께 전달됩니다. 따라서, 각각의 인터페이스를 구현하지 않고, 하나의 Handle 메소드로 모두를 처리할 수 있습니다.
        /// </summary>
        public static void RegisterGameServerMessageListener(
              Action<string, Dictionary<string, object> /*Message*/> listener)
        {
            // The listener is added even if it is already present, so a listener registered twice
            // is called twice per message.
            NZLockGuard.Lock(messageListeners, () =>
            {
                messageListeners.Add(listener);

                if (messageRegistered == true) return;
                messageRegistered = true;
            });

            // The return inside the lambda above leaves only that lambda, so this handler
            // registration runs on every call to this method.
            Internal.InterfaceBroker.RegisterNotiHandler(
                "Noti://GameServer.notifyGameServerMessage",
                (code, description, contents) =>
                {
                    // Expects contents to carry "message" as a dictionary and "uri" as a string. A
                    // missing key throws KeyNotFoundException and a wrong type throws
                    // InvalidCastException.
                    var message = (Dictionary<string, object>)contents["message"];
                    void callback(string t_uri, Dictionary<string, object> t_message)
                    {
                        // Listeners run on a copy of the list, so one may register or unregister
                        // listeners from inside the call; one that throws is logged and the rest
                        // still run.
                        NZLockGuard.Lock(messageListeners, () =>
                        {
                            foreach (var messageListener in messageListeners.ToArray())
                            {
                                try
                                {
                                    messageListener(t_uri, t_message);
                                }
                                catch (Exception e)
                                {
                                    NZDebug.Exception(e);
                                }
                            }
                        });
                    }

                    var uri = (string)contents["uri"];
                    // txNo is added to the message dictionary itself before dispatch, so each
                    // listener sees it as an ordinary message key.
                    if (contents.ContainsKey("txNo"))
                    {
                        message.Add("txNo", contents["txNo"]);
                    }

                    callback(uri, message);
                }
            );
        }

        /// <summary>
        /// List.Remove drops only the first matching delegate. A listener added twice needs two
        /// calls, and a listener that is not in the list is ignored.
        /// </summary>
        public static void UnregisterGameServerMessageListener(
              Action<string, Dictionary<string, object> /*Message*/> listener)
        {
            NZLockGuard.Lock(messageListeners, () =>
            {
                messageListeners.Remove(listener);
            });
        }

        /// <summary>
        /// Empties the list but leaves messageRegistered set.
        /// </summary>
        internal static void UnregisterGameServerMessageListeners()
        {
            NZDebug.Verbose("NZGameServer::UnregisterGameServerMessageListeners");
            NZLockGuard.Lock(messageListeners, () =>
            {
                messageListeners.Clear();
            });
        }

        public static void RegisterGameServerConnectionListener(Action<NZGameServerState, NZResult> listener)
        {
            NZLockGuard.Lock(connectionListeners, () =>
            {
                connectionListeners.Add(listener);

                if (connectionRegistered == true) return;
                connectionRegistered = true;
            });

            Internal.InterfaceBroker.RegisterNotiHandler(
                "Noti://GameServer.notifyConnectionState",
                (code, description, contents) =>
                {
                    // Parsing ignores case, so "connected" and "Connected" both map to Connected.
                    // A name outside the enum throws ArgumentException.
                    var state = (NZGameServerState)Enum.Parse(typeof(NZGameServerState), (string)(contents["connectionState"]), true);

                    // connectionResult is expected as a dictionary and is wrapped in one NZResult
                    // that every listener receives.
                    var result = new NZResult((Dictionary<string, object>)contents["connectionResult"]);

                    void callback(NZGameServerState t_state, NZResult t_result)
                    {
                        NZLockGuard.Lock(connectionListeners, () =>
                        {
                            // Dispatches over a snapshot, as the message listeners do. A listener
                            // that throws is logged through NZDebug.Exception and the rest still
                            // run.
                            foreach (var connectionListener in connectionListeners.ToArray())
                            {
                                try
                                {
                                    connectionListener(t_state, t_result);
                                }
                                catch (Exception e)
                                {
                                    NZDebug.Exception(e);
                                }
                            }
                        });
                    }

                    callback(state, result);
                }
            );
        }

        /// <summary>
        /// Removes only the first matching delegate; a listener that is not in the list is ignored.
        /// </summary>
        public static void UnregisterGameServerConnectionListener(Action<NZGameServerState, NZResult> listener)
        {
            NZLockGuard.Lock(connectionListeners, () =>
            {
                connectionListeners.Remove(listener);
            });
        }

        internal static void UnregisterConnectionListeners()
        {
            // Clears the connection listeners without touching connectionRegistered.
            NZDebug.Verbose("NZGameServer::UnregisterConnectionListeners");
            NZLockGuard.Lock(connectionListeners, () =>
            {
                connectionListeners.Clear();
            });
        }
    }
}
