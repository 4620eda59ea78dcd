/*
 * Keeps one lazily created game-server connection and routes requests through it. isEnabled gates
 * the work on the framework flag and on the infodesk carrying a gameServerAddr option. Connect
 * opens an NZSessionConnection in game-session mode, with the login request encoded in the URL,
 * and reports the open result to both the caller and the registered connection listener.
 * SendRequest re-queues itself on the main thread until that session is open and authorized, and
 * Disconnect closes it and reports Disconnected. The message-listener methods call the session
 * directly, so Connect has to run before them.
 */
using System;
using System.Collections.Generic;
using GalraLin.Common;
using GalraLin.SDK;

namespace GalraLin.Internal
{
    internal class NZGameServerSession
    {
        /// <summary>
        /// Created on the first read of instance and kept afterwards; no code shown here resets it.
        /// </summary>
        private static NZGameServerSession _instance = null;
        public static NZGameServerSession instance
        {
            get
            {
                if (_instance == null)
                    _instance = new NZGameServerSession();
                return _instance;
            }
        }

        /// <summary>
        /// True only when the configuration uses the game framework and the current infodesk's
        /// appOption has a gameServerAddr key; a missing infodesk also logs a warning. The key's
        /// value is not checked here, so an empty address still passes, and Connect rejects it.
        /// </summary>
        public static bool isEnabled
        {
            get
            {
                if (!NZCore.instance.configuration.useGameFramework)
                    return false;
                
                var inofdesk = NZInfodesk.currentInfodesk;
                if (inofdesk == null)
                {
                    NZDebug.Warning("NZGameServer::isEnabled - infodesk is null");
                    return false;
                }
                if (!inofdesk.appOption.ContainsKey("gameServerAddr"))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Null until the first Connect, replaced by each Connect and set back to null by
        /// Disconnect.
        /// </summary>
        internal NZSessionConnection session
        {
            get;
            private set;
        }

        /// <summary>
        /// Holds a single listener, so registering replaces any earlier one. Connect reports
        /// Connected or ConnectionFailed to it, and Disconnect reports Disconnected.
        /// </summary>
        Action<NZGameServer.NZGameServerConnectionState, NZResult> connectionListener
        {
            get;
            set;
        }

        public void Connect(Action<NZResult> callback)
        {
            // isEnabled is not consulted here; an address that is null or empty throws
            // InvalidOperationException before any socket is made.
            string serverAddress = (string)NZInfodesk.currentInfodesk.appOption["gameServerAddr"];
            if (string.IsNullOrEmpty(serverAddress))
            {
                throw new System.InvalidOperationException("InfodeskAppOption::gameServerAddr is null or empty.");
            }

            NZDebug.Verbose("NZGameServer::Connect : " + serverAddress);

            NZSessionRequest request = new NZSessionRequest("session://v2/app/login",
                new Dictionary<string, object>{
                    {"appId", NZApplication.configuration.appId},
                    {"appSecret", NZApplication.configuration.appSecret},
                    {"playerId", NZLocalPlayer.currentPlayer.playerId},
                    {"zat", NZAuth.accessToken}
                });
            request.transactionNo = 12345678;

            string prereq = request.EncodedRequestString();

            // The true argument selects game-session mode, where IsOpen also requires the login
            // reply to have set isAuthorized.
            session = new NZSessionConnection(true);
            // The callback runs once, on the main thread, with 200 on open or 1001 on error or
            // close, and the caller hears before the listener. A success here only means the
            // socket opened, not that the login succeeded.
            session.Open(serverAddress + "?prereq=" + prereq, (x) =>
            {
                callback(x);
                if (connectionListener != null)
                {
                    connectionListener(x.isSuccess ? NZGameServer.NZGameServerConnectionState.Connected : NZGameServer.NZGameServerConnectionState.ConnectionFailed, x);
                }
            });
        }

        /// <summary>
        /// When no session exists this does nothing and reports nothing. Otherwise the listener
        /// gets Disconnected with a 200 result, and Close fails any pending transactions with 2001.
        /// </summary>
        public void Disconnect()
        {
            NZDebug.Verbose("NZGameServer::Close");
            if (session != null)
            {
                session.Close();
                session = null;

                if (connectionListener != null)
                {
                    connectionListener(NZGameServer.NZGameServerConnectionState.Disconnected, new NZResult(200, ""));
                }
            }
        }

        /// <summary>
        /// Results come back through callback in one of four ways: 4001 at once when isEnabled is
        /// false, 3002 at once when the core is not authorized, 2001 when the session stays
        /// unopened for timeout ms, or whatever the session's transaction yields. timeout is in
        /// milliseconds and measured with Environment.TickCount.
        /// </summary>
        public void SendRequest(NZSessionRequest request, long timeout, Action<NZResult, Dictionary<string, object>> callback)
        {
            // Taken on the calling thread so the timeout's wait below counts from the original call;
            // the reply is then waited for what is left of the timeout.
            int startTick = Environment.TickCount;
            NZDebug.Verbose("NZGameServer::Request : " + request.RequestString());

            if (!NZGameServerSession.isEnabled)
            {
                callback(new NZResult(4001, "GameServer not enabled"), new Dictionary<string, object>());
                return;
            }

            // When the core is not authorized, the callback gets 3002 (not authorized) at once.
            if (NZCore.instance.isAuthorized)
            {
                NZCore.instance.asyncManager.RunAsync(() =>
                {
                    // Before Connect (or after Disconnect) session is null; the request then waits
                    // below like one on a closed session.
                    if (session != null && session.IsOpen())
                    {
                        // The request carries only the time that is left. For example, timeout
                        // 5000 with 1200 ms already spent sets request.timeout to 3800, so the
                        // total wait stays close to the caller's figure.
                        request.timeout = timeout - (Environment.TickCount - startTick);
                        session.Send(request, callback);
                    }
                    else
                    {
                        // When isEnabled has turned false since the call, no retry is queued and
                        // this branch ends without calling the callback.
                        if (NZGameServerSession.isEnabled)
                        {
                            // Declared as null first so that the lambda can refer to itself when
                            // it re-queues.
                            Action runnable = null;
                            // Re-queues itself on the main thread until the session is open and
                            // authorized. It gives up with 2001 once timeout ms have passed since the
                            // call, e.g. 5000 ms started at tick 1000 time out at tick 6000 or later.
                            runnable = () =>
                            {
                                if (Environment.TickCount - startTick >= timeout)
                                {
                                    callback(new NZResult(2001, "GameServer::Timeout"), new Dictionary<string, object>());
                                    return;
                                }

                                if (session == null || !session.IsOpen())
                                {
                                    NZCore.instance.RunOnMainThread(runnable);
                                }
                                else
                                {
                                    // Uses the same remaining-time computation as the direct path
                                    // above.
                                    request.timeout = timeout - (Environment.TickCount - startTick);
                                    session.Send(request, callback);
                                }
                            };
                            NZCore.instance.RunOnMainThread(runnable);
                        }
                    }
                });
            }
            else
            {
                callback(new NZResult(3002), new Dictionary<string, object>());
            }
        }

        /// <summary>
        /// Adds the listener to the current session's push list, so listeners belong to that
        /// session object. The new session made by a later Connect starts with an empty list, and
        /// listeners have to be registered again.
        /// </summary>
        public void RegisterGameServerMessageListener(Action<string, Dictionary<string, object>> listener)
        {
            NZDebug.Verbose("NZGameServerSession::RegisterGameServerMessageListener");
            session.AddOnlinePushListener(listener);
        }

        public void UnregisterGameServerMessageListener(Action<string, Dictionary<string, object>> listener)
        {
            NZDebug.Verbose("NZGameServerSession::UnregisterGameServerMessageListener");
            session.RemoveOnlinePushListener(listener);
        }

        public void RegisterGameServerConnectionListener(Action<NZGameServer.NZGameServerConnectionState, NZResult> listener)
        {
            NZDebug.Verbose("NZGameServerSession::RegisterGameServerConnectionListener");
            connectionListener = listener;
        }

        /// <summary>
        /// Clears the slot only when the given delegate equals the one held, so unregistering a
        /// stale listener leaves a newer one in place.
        /// </summary>
        public void UnregisterGameServerConnectionListener(Action<NZGameServer.NZGameServerConnectionState, NZResult> listener)
        {
            NZDebug.Verbose("NZGameServerSession::UnregisterGameServerConnectionListener");
            if (connectionListener == listener)
                connectionListener = null;
        }

        /// <summary>
        /// Runs off the calling thread. The session's IsOpen check (socket alive and, in game mode,
        /// authorized) decides whether the ping goes out.
        /// </summary>
        public void SendPing()
        {
            NZCore.instance.asyncManager.RunAsync(()=>
            {
                NZDebug.Verbose("NZGameServerSession::SendPing");
                if (session.IsOpen())
                {
                    session.SendPing();
                }
            });
        }
    }
}
