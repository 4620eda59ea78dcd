/*
 * Central singleton of the SDK that holds the session connection and the logged-in state, and
 * drives start-up, resume, logout, token refresh and the periodic heartbeat and ping. Start loads
 * the stored account and auth data. When both exist, it runs one chain: open the session, fetch
 * the infodesk over it, send the login request, then load the local player and, if enabled,
 * connect the game server session. Every server call goes through SendRequest, which works on the
 * async manager's worker and, when the session is closed, first runs Resume on the main thread to
 * rebuild it through the same chain. Login and RefreshZAT set and persist _account and _authData;
 * their 401 or 406 failures also wipe the stored copies, and CloseSession stops the timers that a
 * successful Login started. Argument and state checks use AssertCallback, which reports a failed
 * check by queuing the callback on the main thread instead of throwing.
 */
using System;
using System.Text;
using System.Collections.Generic;

using GalraLin.SDK;
using GalraLin.Common;

namespace GalraLin.Internal
{
    public sealed class NZCore
    {
        /// <summary>
        /// Created by the instance getter on first access; the constructor is internal, so code
        /// outside the assembly reaches the core only through that getter.
        /// </summary>
        private static NZCore _instance = null;

        /// <summary>
        /// Stays null until configuration is first read, which then fills it with a default
        /// NZConfiguration unless the setter supplied one first.
        /// </summary>
        private NZConfiguration       _configuration;
        private NZAsyncManager        _asyncManager;
        private NZSessionConnection   _sessionConnection;
        /// <summary>
        /// Filled by UpdateLocalPlayer after a successful login and cleared together with the
        /// account in RemoveAuthData.
        /// </summary>
        private NZLocalPlayer         _localPlayer;
        private NZAccount             _account;
        /// <summary>
        /// Together with _account this decides isAuthorized; Login builds it, RefreshZAT updates
        /// its token and expiry in place, and RemoveAuthData nulls it.
        /// </summary>
        private NZAuthData            _authData;

        /// <summary>
        /// Fallbacks in seconds, used when the infodesk is missing, has no sdk section, lacks the
        /// key, or holds a value of an unexpected type.
        /// </summary>
        private static readonly float defaultSessionTimeoutSecond   = 10.0f;
        private static readonly float defaultHeartbeatIntervalSecond = 120.0f;

        /// <summary>
        /// Reset to 1 by every StartHeartbeat and sent with each heartbeat request.
        /// </summary>
        private long                  _heartbeatSequence;
        /// <summary>
        /// Seconds, copied from heartbeatIntervalFromInfodesk in StartHeartbeat and converted back
        /// to milliseconds in SendHeartbeat.
        /// </summary>
        private float                 _heartbeatInterval;
        private float                 _pingInterval;

        /// <summary>
        /// Builds the worker and connection objects before anything can send, and prepares
        /// NZSystemInternal and the NZUnity object whose controller later runs the heartbeat and
        /// ping timers.
        /// </summary>
        internal NZCore()
        {
            _asyncManager = new NZAsyncManager();
            _sessionConnection = new NZSessionConnection(false);
            NZSystemInternal.CreateInstance();
            NZUnity.instance.CreateValrinorGameObject();
        }

        /// <summary>
        /// The first access runs the constructor, so merely reading instance creates the async
        /// manager, the connection and the Unity-side object.
        /// </summary>
        public static NZCore instance
        {
            get
            {
                if (_instance == null)
                    _instance = new NZCore();

                return _instance;
            }
        }

        public NZConfiguration configuration
        {
            get
            {
                // Because of this lazy creation, readers of configuration never see null unless
                // null was assigned through the setter.
                if (_configuration == null)
                    _configuration = new NZConfiguration();

                return _configuration;
            }
            set
            {
                _configuration = value;
            }
        }

        public NZAsyncManager asyncManager
        {
            get
            {
                return _asyncManager;
            }
        }

        public NZSessionConnection sessionConnection
        {
            get
            {
                return _sessionConnection;
            }
        }

        public void CloseSession(bool closeGameServerSession = true)
        {
            // The game server session is disconnected only when that feature is enabled and the
            // caller asks for it; passing false leaves it connected while the core session closes.
            if (NZGameServerSession.isEnabled && closeGameServerSession)
                NZGameServerSession.instance.Disconnect();

            _sessionConnection.Close();
            // Stopping the heartbeat and ping timers goes with closing the connection; only a
            // later successful Login starts them again.
            StopHeartbeat();
            StopPing();
        }

        /// <summary>
        /// On success the callback gets the response content. On a null request, or a closed
        /// session whose resume failed, content is null, so callbacks must check the result before
        /// reading it.
        /// </summary>
        public void SendRequest(NZSessionRequest request, System.Action<NZResult, Dictionary<string, object>> callback)
        {
            NZDebug.Enter("NZCore::SendRequest");
            // A null request is reported later with code 4000 and null content, and the method
            // returns without touching the connection.
            if (AssertCallback(request != null, new NZResult(4000, "request is null"), null, callback))
            {
                return;
            }
            // The open check and the send run on the async manager's worker rather than on the
            // calling thread.
            _asyncManager.RunAsync(() =>
            {
                if (_sessionConnection.IsOpen())
                {
                    _sessionConnection.Send(request, callback);
                }
                else
                {
                    // Resume goes through the main-thread queue, and the original request is sent
                    // only after it succeeds. A request made while disconnected therefore first
                    // triggers a full reconnect and login.
                    RunOnMainThread(() =>
                    {
                        Resume((result) =>
                        {
                            if (result.isSuccess)
                            {
                                _sessionConnection.Send(request, callback);
                            }
                            else
                            {
                                // A failed resume ends the request with the resume's result and
                                // null content; the request itself is never sent.
                                if (callback != null) callback(result, null);
                            }
                        });
                    });
                }
            });
            NZDebug.Leave("NZCore::SendRequest");
        }

        /// <summary>
        /// SendRequest, SendPing and the assert helpers all use this queue, so the queued code runs
        /// later on the main thread, not inside the current call.
        /// </summary>
        public void RunOnMainThread(System.Action action)
        {
            _asyncManager.QueueOnMainThread(action);
        }

        /// <summary>
        /// Returns true when the check fails, so callers write if (AssertCallback(...)) return;.
        /// The failure is logged at once, but the callback runs later from the main-thread queue,
        /// after the caller has returned. A null callback is allowed and only skips the report.
        /// </summary>
        public bool AssertCallback<T>(bool expression, T param, System.Action<T> callback)
        {
            if (expression == false)
            {
                NZDebug.Error("NZCore::AssertCallback called : " + param.ToString());
                _asyncManager.QueueOnMainThread(() =>
                {
                    if (callback != null)
                        callback(param);
                });
                return true;
            }
            return false;
        }
        /// <summary>
        /// Two-argument form used by SendRequest, where the second argument is the null content;
        /// only the first argument is written to the log.
        /// </summary>
        public bool AssertCallback<T1, T2>(bool expression, T1 param1, T2 param2, System.Action<T1, T2> callback)
        {
            if (expression == false)
            {
                NZDebug.Error("NZCore::AssertCallback called : " + param1.ToString());
                _asyncManager.QueueOnMainThread(() =>
                {
                    if (callback != null)
                        callback(param1, param2);
                });
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when auth data exists and reports itself valid and an account is set.
        /// SendHeartbeat and SendPing stop their own timers once this turns false.
        /// </summary>
        public bool isAuthorized
        {
            get
            {
                return _authData != null && _authData.IsValid() && _account != null;
            }
        }

        /// <summary>
        /// Always clears the in-memory account, auth data and local player. With persistent set, it
        /// also deletes the stored copies, so the next Start finds nothing and takes the
        /// infodesk-only path.
        /// </summary>
        private void RemoveAuthData(bool persistent)
        {
            _account  = null;
            _authData = null;
            _localPlayer = null;
            if (persistent)
            {
                NZAccount.RemovePersistentStorage();
                NZAuthData.RemovePersistentStorage();
            }
        }

        /// <summary>
        /// The bool passed to callback is isAuthorized read after the chain ends, while the
        /// NZResult is the infodesk result, or the session open's result if that failed. A failed
        /// login can therefore arrive as a successful result paired with false.
        /// </summary>
        public void Start(System.Action<NZResult, bool> callback)
        {
            // Any previous session, game server session and timers are torn down first, so calling
            // Start again restarts from the stored state.
            CloseSession(true);
            NZDebug.Verbose("NZCore::Start()");

            NZAccount  account  = NZAccount.LoadFromPersistentStorage();
            NZAuthData authData = NZAuthData.LoadFromPersistentStorage();
            // With either stored piece missing, no session is opened: only the HTTP infodesk is
            // fetched, and the callback always gets false.
            if (authData == null || account == null)
            {
                NZDebug.Debug("authData or account is null");
                UpdateInfodeskViaHTTP(infodeskResult =>
                {
                    if (callback != null)
                        callback(infodeskResult, false);
                });
            }
            else
            {
                // Device accounts log in with the device provider again first, and the loaded
                // account is replaced by one built from the fresh user id and token; the stored
                // auth data is still passed on unchanged.
                if (account.idpCode.Equals(NZAccount.NZIdpCode.Device))
                {
                    NZDeviceAuth.Login((isLogin, userId, accessToken) =>
                    {
                        if (isLogin)
                        {
                            account = NZAccount.CreateDeviceAccount(userId, accessToken);
                            ConnectAndUpdateInfodeskAndLogin(account, authData, (infodeskResult, loginResult) =>
                            {
                                if (callback != null)
                                    callback(infodeskResult, instance.isAuthorized);
                            });
                        }
                        else
                        {
                            if (callback != null)
                            {
                                // A failed device login reports code 1001 without opening a
                                // session.
                                NZResult result = new NZResult(1001);
                                callback(result, false);
                            }
                        }
                    });
                }
                else
                {
                    // Accounts from other providers go into the chain as loaded from storage.
                    ConnectAndUpdateInfodeskAndLogin(account, authData, (infodeskResult, loginResult) =>
                    {
                        if (callback != null)
                            callback(infodeskResult, instance.isAuthorized);
                    });
                }
            }
        }

        public NZLocalPlayer localPlayer
        {
            get
            {
                return _localPlayer;
            }
        }
        public NZAccount account
        {
            get
            {
                return _account;
            }
        }
        public NZAuthData authData
        {
            get
            {
                return _authData;
            }
        }

        /// <summary>
        /// Steps run strictly in order, each only after the previous one succeeded: open,
        /// UpdateInfodesk, Login, UpdateLocalPlayer. The first callback argument carries the
        /// infodesk result, or the open's failure. The second carries the result that ended the
        /// chain after that: the local player result on full success, or the login result when
        /// login fails.
        /// </summary>
        internal void ConnectAndUpdateInfodeskAndLogin(NZAccount account, NZAuthData authData, System.Action<NZResult, NZResult> callback)
        {
            NZDebug.Verbose("NZCore::ConnectAndUpdateInfodeskAndLogin(" + account + ", " + authData + ")");

            // The session URL is read from the configuration by key and cast to string.
            string sessionUrl = (string)instance.configuration["sessionUrl"];
            // A failed open ends the chain with the open's result, so SendRequest does not try to
            // resume again.
            _sessionConnection.Open(sessionUrl, (x) =>
            {
                if (!x.isSuccess)
                {
                    if (callback != null)
                        callback(x, null);
                    return;
                }
                UpdateInfodesk((infodeskResult) =>
                {
                    if (infodeskResult.isSuccess)
                    {
                        // Login receives the caller's account and auth data, not the fields, and
                        // copies them into _account and _authData only on success.
                        Login(account, authData, (loginResult) =>
                        {
                            if (loginResult.isSuccess)
                            {
                                UpdateLocalPlayer((localPlayerResult) =>
                                {
                                    if (callback != null)
                                        callback(infodeskResult, localPlayerResult);
                                });
                            }
                            else
                            {
                                if (callback != null)
                                    callback(infodeskResult, loginResult);
                            }
                        });
                    }
                    else
                    {
                        // The second result is null when the infodesk (or, above, the open)
                        // fails, so callers must not read it without a check.
                        if (callback != null)
                            callback(infodeskResult, null);
                    }
                });
            });
        }

        /// <summary>
        /// Requires a valid account, otherwise reports 4000 through the main-thread queue. authData
        /// is whatever Start or Resume supplied and is passed to NZSessionRequest.LoginRequest as
        /// given.
        /// </summary>
        private void Login(NZAccount account, NZAuthData authData, System.Action<NZResult> callback)
        {
            NZDebug.Verbose("NZCore::Login(" + account + ", " + authData + ")");

            if (AssertCallback(account != null && account.IsValid(), new NZResult(4000, "account is null"), callback))
            {
                return;
            }

            NZSessionRequest request = NZSessionRequest.LoginRequest(account, authData);

            SendRequest(request, (result, content) =>
            {
                try
                {
                    if (result.isSuccess)
                    {
                        // The response must hold a player dictionary; a missing key or a failed
                        // cast lands in the catch and becomes 4001.
                        NZPlayer player = new NZPlayer((Dictionary<string, object>)content["player"]);
                        // An empty player id ends the call with 2003 and returns before the final
                        // callback below, so the caller is answered once.
                        if (player == null || string.IsNullOrEmpty(player.playerId))
                        {
                            if (callback != null)
                                callback(new NZResult(2003));

                            return;
                        }

                        string idpId = (string)((Dictionary<string, object>)content["player"])["idpId"];
                        // For every provider except GSP, a non-empty idpId from the server
                        // overwrites the account's userId before the account is kept and
                        // persisted.
                        if (!account.idpCode.Equals(NZAccount.NZIdpCode.GSP) && !string.IsNullOrEmpty(idpId))
                            account.userId = idpId;

                        _account = account;
                        string valrinorAccessToken = (string)content["zat"];
                        // Unboxing needs the value boxed as a long; any other numeric type throws
                        // and the result becomes 4001.
                        long valrinorAccessTokenExpiryTime = (long)content["zatExpiryTime"];
                        _authData = new NZAuthData(player.playerId, valrinorAccessToken, valrinorAccessTokenExpiryTime);

                        // Persisting both lets a later Start load them and log in again without
                        // user input.
                        _account.SaveToPersistentStorage();
                        _authData.SaveToPersistentStorage();

                        // The timers start only here, after a successful login; the heartbeat
                        // interval comes from the infodesk fetched earlier in the chain.
                        StartHeartbeat();
                        StartPing();

                        NZDebug.Debug("NZCore::Login result : " + result.ToString());
                    }
                    else
                    {
                        // 실패 원인별 처리 401(Unauthorized) 406(NotAcceptable)
                        RemoveAuthData(result.code == 401 || result.code == 406);
                        // Memory is cleared on any failure, but storage only for 401 and 406
                        // above, so after other errors the next Start retries the stored
                        // credentials. The session and timers are then closed.
                        CloseSession(true);

                        NZDebug.Error("NZCore::Login result : " + result.ToString());
                    }
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                    // Any exception, including failed casts of response fields, replaces the
                    // result with 4001 and the exception text, and the callback below still runs
                    // once.
                    result = new NZResult(4001, e.ToString());
                }
                
                if (callback != null)
                    callback(result);
            });
        }

        /// <summary>
        /// Requires a valid account and valid auth data; either missing is reported as 3002.
        /// </summary>
        internal void Logout(System.Action<NZResult> callback)
        {
            NZDebug.Verbose("NZCore::Logout()");

            if (AssertCallback(_account != null && _account.IsValid(), new NZResult(3002), callback))
            {
                return;
            }
            if (AssertCallback(_authData != null && _authData.IsValid(), new NZResult(3002), callback))
            {
                return;
            }

            NZSessionRequest request = NZSessionRequest.ZATLogoutRequest(_authData);
            SendRequest(request, (result, content) =>
            {
                try
                {
                    if (result.isSuccess)
                    {
                        // Only a successful logout deletes stored credentials and closes the
                        // session; on failure the login state and connection stay as they were.
                        RemoveAuthData(true);
                        CloseSession(true);
                        NZDebug.Debug("NZCore::Logout result : " + result.ToString());
                    }
                    else
                    {
                        NZDebug.Error("NZCore::Logout result : " + result.ToString());
                    }
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                    result = new NZResult(4001, e.ToString());
                }

                if (callback != null)
                    callback(result);
            });
        }

        /// <summary>
        /// Rebuilds a dropped session for the current account: device accounts log in again, then
        /// the connect chain runs with the in-memory auth data. SendRequest and SendPing call it
        /// when they find the connection closed.
        /// </summary>
        public void Resume(System.Action<NZResult> callback)
        {
            NZDebug.Verbose("NZCore::Resume()");

            // With no account or no auth data there is nothing to resume; the callback gets a
            // result built with code 200 and the message shown, and no connection is attempted.
            if (AssertCallback(_account != null, new NZResult(200, "account != null (this is not an error)"), callback))
            {
                return;
            }
            if (AssertCallback(_authData != null, new NZResult(200, "authData != null (this is not an error)"), callback))
            {
                return;
            }

            // account is the property and returns _account, which the check above found non-null.
            if (account.idpCode.Equals(NZAccount.NZIdpCode.Device))
            {
                NZDeviceAuth.Login((isLogin, userId, accessToken) =>
                {
                    if (isLogin)
                    {
                        // The in-memory account is replaced before the chain runs and stays
                        // replaced even if the chain later fails.
                        _account = NZAccount.CreateDeviceAccount(userId, accessToken);
                        // The callback's second result is null when the open or the infodesk
                        // fails; the first result is then the resume's.
                        ConnectAndUpdateInfodeskAndLogin(_account, _authData, (infodeskRes, result) =>
                        {
                            // Takes the result that ended the chain and falls back to the first
                            // argument when the second is null. For example, a failed open calls
                            // back with (openResult, null), so the open's result is reported.
                            result = result ?? infodeskRes;
                            if (result.isSuccess)
                            {
                                NZDebug.Debug("NZCore::Resume result : " + result.ToString());
                            }
                            else
                            {
                                NZDebug.Error("NZCore::Resume result : " + result.ToString());
                            }
                            
                            if (callback != null)
                                callback(result);
                        });
                    }
                    else
                    {
                        // A failed device login gives 1001, as in Start.
                        NZResult result = new NZResult(1001);
                        if (result.isSuccess)
                        {
                            NZDebug.Debug("NZCore::Resume result : " + result.ToString());
                        }
                        else
                        {
                            NZDebug.Error("NZCore::Resume result : " + result.ToString());
                        }

                        if (callback != null)
                            callback(result);
                    }
                });
            }
            else
            {
                // Non-device accounts resume with the account already held.
                ConnectAndUpdateInfodeskAndLogin(_account, _authData, (infodeskRes, result) =>
                {
                    result = result ?? infodeskRes;
                    if (result.isSuccess)
                    {
                        NZDebug.Debug("NZCore::Resume result : " + result.ToString());
                    }
                    else
                    {
                        NZDebug.Error("NZCore::Resume result : " + result.ToString());
                    }

                    if (callback != null)
                        callback(result);
                });
            }
        }

        /// <summary>
        /// Requires valid account and auth data (3002 otherwise). Unlike the other request methods
        /// here, it invokes callback without a null check, so a caller must pass one.
        /// </summary>
        private void UpdateLocalPlayer(System.Action<NZResult> callback)
        {
            if (AssertCallback(_account != null && _account.IsValid(), new NZResult(3002), callback))
            {
                return;
            }
            if (AssertCallback(_authData != null && _authData.IsValid(), new NZResult(3002), callback))
            {
                return;
            }

            NZSessionRequest request = NZSessionRequest.LocalPlayerRequest(_authData);
            SendRequest(request, (result, content) =>
            {
                try
                {
                    if (result.isSuccess)
                    {
                        _localPlayer = new NZLocalPlayer((Dictionary<string, object>)content["player"]);

                        NZDebug.Debug("NZCore::UpdateLocalPlayer result : " + result.ToString());

                        // With the game server session enabled, the callback is handed to its
                        // Connect, so the caller receives the connect result instead of the local
                        // player result.
                        if (NZGameServerSession.isEnabled)
                            NZGameServerSession.instance.Connect(callback);
                        else
                            callback(result);
                    }
                    else
                    {
                        NZDebug.Error("NZCore::UpdateLocalPlayer result : " + result.ToString());

                        callback(result);
                    }
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                    result = new NZResult(4001, e.ToString());

                    callback(result);
                }
            });
        }

        /// <summary>
        /// Converts the infodesk's sdk.sessionTimeout from milliseconds to seconds, e.g. 15000
        /// gives 15.0. A null infodesk, a missing key or a value that is not a boxed long yields
        /// the 10-second default.
        /// </summary>
        internal float sessionTimeoutFromInfodesk
        {
            get
            {
                try
                {
                    if (_infodesk != null && _infodesk.ContainsKey("sdk"))
                    {
                        Dictionary<string, object> sdkInfo = (Dictionary<string, object>)_infodesk["sdk"];
                        if (sdkInfo.ContainsKey("sessionTimeout"))
                            return (long)sdkInfo["sessionTimeout"] / 1000.0f;
                    }

                    return defaultSessionTimeoutSecond;
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                    return defaultSessionTimeoutSecond;
                }
            }
        }

        /// <summary>
        /// Same lookup for sdk.heartbeatInterval, e.g. 60000 gives 60.0 seconds, with 120 seconds
        /// as the fallback.
        /// </summary>
        private float heartbeatIntervalFromInfodesk
        {
            get
            {
                try
                {
                    if (_infodesk != null && _infodesk.ContainsKey("sdk"))
                    {
                        Dictionary<string, object> sdkInfo = (Dictionary<string, object>)_infodesk["sdk"];
                        if (sdkInfo.ContainsKey("heartbeatInterval"))
                            return (long)sdkInfo["heartbeatInterval"] / 1000.0f;
                    }

                    return defaultHeartbeatIntervalSecond;
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                    return defaultHeartbeatIntervalSecond;
                }
            }
        }
 
        /// <summary>
        /// Stops any running heartbeat and resets the sequence first, so each login starts the
        /// heartbeat from the same state.
        /// </summary>
        private void StartHeartbeat()
        {
            StopHeartbeat();

            _heartbeatSequence = 1;
            _heartbeatInterval = heartbeatIntervalFromInfodesk;

            // A non-positive interval from the infodesk, such as 0, leaves the heartbeat off after
            // the stop above; without a controller on the NZUnity object nothing is scheduled
            // either.
            if (_heartbeatInterval > 0.0f)
            {
                NZDebug.Debug("NZCore::StartHeartbeat heartbeatInterval(" + _heartbeatInterval + ")");
                if (NZUnity.instance.controller != null)
                    NZUnity.instance.controller.StartHeartbeat(_heartbeatInterval);
            }
        }

        private void StopHeartbeat()
        {
            NZDebug.Debug("NZCore::StopHeartbeat");

            if (NZUnity.instance.controller != null)
                NZUnity.instance.controller.StopHeartbeat();
        }

        /// <summary>
        /// Tick handler for the heartbeat; it stops the heartbeat itself once the core is no longer
        /// authorized.
        /// </summary>
        internal void SendHeartbeat()
        {
            if (isAuthorized == false)
            {
                StopHeartbeat();
                return;
            }

            // The interval goes out in milliseconds, e.g. 120.0 seconds becomes 120000.
            NZSessionRequest request = NZSessionRequest.HeartbeatRequest(_authData, _heartbeatSequence, (long)(_heartbeatInterval * 1000.0f));

            // With a null callback, the heartbeat's response and any failure are dropped.
            SendRequest(request, null);

            long currentTimestamp = NZDateTime.GetMilliSeconds(System.DateTime.UtcNow);
            // The token is refreshed once fewer than 20 minutes (1,200,000 ms) remain before
            // expiryTime: an expiry 15 minutes away triggers RefreshZAT, one 30 minutes away does
            // not. The check runs right after the request is queued, not after its reply.
            if ((currentTimestamp + 20 * 60 * 1000 /* 20 min */) > _authData.expiryTime)
            {
                RefreshZAT(null);
            }
        }

        private void StartPing()
        {
            StopPing();

            // Fixed at 5 seconds rather than taken from the infodesk, so the positive check below
            // always holds.
            _pingInterval = 5.0f;

            if (_pingInterval > 0.0f)
            {
                NZDebug.Debug("NZCore::StartPing pingInterval(" + _pingInterval + ")");

                if (NZUnity.instance.controller != null)
                    NZUnity.instance.controller.StartPing(_pingInterval);
            }
        }

        private void StopPing()
        {
            NZDebug.Debug("NZCore::StopPing");

            if (NZUnity.instance.controller != null)
                NZUnity.instance.controller.StopPing();
        }

        /// <summary>
        /// Sends nothing to the server. Each tick only checks on the worker whether the connection
        /// is still open and, if it is not, queues Resume with no callback on the main thread.
        /// </summary>
        internal void SendPing()
        {
            if (isAuthorized == false)
            {
                StopPing();
                return;
            }

            _asyncManager.RunAsync(() =>
            {
                NZDebug.Enter("NZCore::SendPing");
                
                if (!_sessionConnection.IsOpen())
                {
                    RunOnMainThread(() =>
                    {
                        Resume(null);
                    });
                    
                }
            });
        }

        /// <summary>
        /// Requires valid account and auth data (3002 otherwise); SendHeartbeat calls it with a
        /// null callback.
        /// </summary>
        internal void RefreshZAT(System.Action<NZResult> callback)
        {
            if (AssertCallback(_account != null && _account.IsValid(), new NZResult(3002), callback))
            {
                return;
            }
            if (AssertCallback(_authData != null && _authData.IsValid(), new NZResult(3002), callback))
            {
                return;
            }

            NZSessionRequest request = NZSessionRequest.ZATRefreshRequest(_authData);

            SendRequest(request, (result, content) =>
            {
                try
                {
                    if (result.isSuccess)
                    {
                        // Token and expiry are updated on the existing auth data object, so its
                        // player id is kept, and the object is stored again.
                        _authData.valrinorAccessToken = (string)content["zat"];
                        _authData.expiryTime       = (long)content["zatExpiryTime"];
                        _authData.SaveToPersistentStorage();

                        NZDebug.Debug("NZCore::RefreshZAT result : " + result.ToString());
                    }
                    else
                    {
                        // 실패 원인별 처리 401(Unauthorized) 406(NotAcceptable)
                        RemoveAuthData(result.code == 401 || result.code == 406);
                        // Same failure handling as Login: 401 or 406 also erases stored
                        // credentials, and the session and timers are closed.
                        CloseSession(true);

                        NZDebug.Error("NZCore::RefreshZAT result : " + result.ToString());
                    }
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                    result = new NZResult(4001, e.ToString());
                }

                if (callback != null)
                    callback(result);
            });
        }

        /// <summary>
        /// Written by both infodesk fetchers and read by the timeout and interval properties; a
        /// fetch that brings no content leaves the previous value in place.
        /// </summary>
        private NZInfodesk _infodesk;

        public NZInfodesk infodesk
        {
            get
            {
                return _infodesk;
            }
        }

        /// <summary>
        /// Fetches the infodesk over plain HTTP without the session; Start uses it when no stored
        /// credentials exist. Eight settings must be non-empty and are checked in order, each
        /// failing with 4000 and its own message.
        /// </summary>
        private void UpdateInfodeskViaHTTP(System.Action<NZResult> callback)
        {
            NZDebug.Verbose("NZCore::UpdateInfodeskViaHTTP");

            if (AssertCallback(!string.IsNullOrEmpty(instance.configuration.infodeskUrl), new NZResult(4000, "invalid infodeskUrl"), callback))
            {
                return;
            }
            if (AssertCallback(!string.IsNullOrEmpty(instance.configuration.appId), new NZResult(4000, "invalid appId"), callback))
            {
                return;
            }
            if (AssertCallback(!string.IsNullOrEmpty(instance.configuration.appVersion), new NZResult(4000, "invalid appVersion"), callback))
            {
                return;
            }
            if (AssertCallback(!string.IsNullOrEmpty(NZUnity.sdkVersion), new NZResult(4000, "invalid sdkVersion"), callback))
            {
                return;
            }
            if (AssertCallback(!string.IsNullOrEmpty(NZSystemInternal.instance.os), new NZResult(4000, "invalid os"), callback))
            {
                return;
            }
            if (AssertCallback(!string.IsNullOrEmpty(instance.configuration.market), new NZResult(4000, "invalid market"), callback))
            {
                return;
            }
            if (AssertCallback(!string.IsNullOrEmpty(NZSystemInternal.instance.languageCode), new NZResult(4000, "invalid languageCode"), callback))
            {
                return;
            }
            if (AssertCallback(!string.IsNullOrEmpty(NZSystemInternal.instance.deviceId), new NZResult(4000, "invalid deviceId"), callback))
            {
                return;
            }

            // The query appends each checked value after its key, in the order appId, appVer,
            // sdkVer, os, market, lang, deviceId.
            StringBuilder url = new StringBuilder(instance.configuration.infodeskUrl);
            url.Append("?appId="   + instance.configuration.appId);
            url.Append("&appVer="  + instance.configuration.appVersion);
            url.Append("&sdkVer="  + NZUnity.sdkVersion);
            url.Append("&os="      + NZSystemInternal.instance.os);
            url.Append("&market="  + instance.configuration.market);
            url.Append("&lang="    + NZSystemInternal.instance.languageCode);
            url.Append("&deviceId="+ NZSystemInternal.instance.deviceId);

            // _configuration is read directly here; it is non-null because the checks above went
            // through the configuration getter, which creates it.
            if (NZConfiguration.NZServerType.Test == _configuration.serverType)
            {
                // For the Test server type, the blocking NZHttpRequest.GetResponse runs on the
                // worker, and parsing and the callback are moved back to the main thread.
                _asyncManager.RunAsync(() =>
                {
                    string httpResponse = NZHttpRequest.GetResponse(url.ToString());

                    _asyncManager.QueueOnMainThread( () =>
                    {
                        NZResult infodeskResult = null;

                        if (string.IsNullOrEmpty(httpResponse) == false)
                        {
                            Dictionary<string, object> infodeskResponse = NZJson.JsonToObject<Dictionary<string, object>>(httpResponse);
                            // The content is stored whenever present, even if the status below
                            // reports a failure.
                            if (infodeskResponse.ContainsKey("content") && infodeskResponse["content"] != null)
                            {
                                _infodesk = new NZInfodesk((Dictionary<string, object>)infodeskResponse["content"]);
                            }

                            if (infodeskResponse.ContainsKey("status"))
                            {
                                // status is unboxed as long and then narrowed to int; desc is cast
                                // to string.
                                infodeskResult = new NZResult((int)(long)infodeskResponse["status"], (string)infodeskResponse["desc"]);
                                NZDebug.Debug("NZCore::UpdateInfodesk result : " + infodeskResult);
                            }
                            else
                            {
                                // A response without a status is treated as 2003.
                                infodeskResult = new NZResult(2003);
                                NZDebug.Error("NZCore::UpdateInfodesk result : " + infodeskResult);
                            }
                        }
                        else
                        {
                            // An empty or missing response is reported as 1001.
                            infodeskResult = new NZResult(1001, "Infodesk request fail");
                            NZDebug.Error("NZCore::UpdateInfodesk result : " + infodeskResult);
                        }
                            
                        if (callback != null)
                            callback(infodeskResult);
                    });
                });
            }
            else
            {
                // Other server types use NZWWW's callback, where res must be true and the text
                // non-empty; otherwise the result is 1001.
                NZWWW.Request(url.ToString(), NZWWW.NZHttpMethod.Get, null, null, (res, text) =>
                {
                    NZResult infodeskResult = null;

                    if (res && string.IsNullOrEmpty(text) == false)
                    {
                        Dictionary<string, object> infodeskResponse = NZJson.JsonToObject<Dictionary<string, object>>(text);
                        if (infodeskResponse.ContainsKey("content") && infodeskResponse["content"] != null)
                        {
                            _infodesk = new NZInfodesk((Dictionary<string, object>)infodeskResponse["content"]);
                        }

                        if (infodeskResponse.ContainsKey("status"))
                        {
                            infodeskResult = new NZResult((int)(long)infodeskResponse["status"], (string)infodeskResponse["desc"]);
                            NZDebug.Debug("NZCore::UpdateInfodesk result : " + infodeskResult);
                        }
                        else
                        {
                            infodeskResult = new NZResult(2003);
                            NZDebug.Error("NZCore::UpdateInfodesk result : " + infodeskResult);
                        }
                    }
                    else
                    {
                        infodeskResult = new NZResult(1001, "Infodesk request fail");
                        NZDebug.Error("NZCore::UpdateInfodesk result : " + infodeskResult);
                    }

                    if (callback != null)
                        callback(infodeskResult);
                }); 
            }
        }

        /// <summary>
        /// Fetches the infodesk as a session request, so it relies on the session opened by
        /// ConnectAndUpdateInfodeskAndLogin. It checks the same settings as the HTTP version,
        /// except infodeskUrl.
        /// </summary>
        private void UpdateInfodesk(System.Action<NZResult> callback)
        {
            NZDebug.Verbose("NZCore::UpdateInfodesk");

            if (AssertCallback(!string.IsNullOrEmpty(instance.configuration.appId), new NZResult(4000, "invalid appId"), callback))
            {
                return;
            }
            if (AssertCallback(!string.IsNullOrEmpty(instance.configuration.appVersion), new NZResult(4000, "invalid appVersion"), callback))
            {
                return;
            }
            if (AssertCallback(!string.IsNullOrEmpty(NZUnity.sdkVersion), new NZResult(4000, "invalid sdkVersion"), callback))
            {
                return;
            }
            if (AssertCallback(!string.IsNullOrEmpty(NZSystemInternal.instance.os), new NZResult(4000, "invalid os"), callback))
            {
                return;
            }
            if (AssertCallback(!string.IsNullOrEmpty(instance.configuration.market), new NZResult(4000, "invalid market"), callback))
            {
                return;
            }
            if (AssertCallback(!string.IsNullOrEmpty(NZSystemInternal.instance.languageCode), new NZResult(4000, "invalid languageCode"), callback))
            {
                return;
            }
            if (AssertCallback(!string.IsNullOrEmpty(NZSystemInternal.instance.deviceId), new NZResult(4000, "invalid deviceId"), callback))
            {
                return;
            }

            NZSessionRequest request = NZSessionRequest.InfodeskRequest();

            SendRequest(request, (result, content) => {
                if (result.isSuccess)
                {
                    // On success the whole content dictionary becomes the infodesk; on failure the
                    // previous one stays.
                    _infodesk = new NZInfodesk(content);

                    NZDebug.Debug("NZCore::UpdateInfodesk result : " + result.ToString());
                }
                else
                {
                    NZDebug.Error("NZCore::UpdateInfodesk result : " + result.ToString());
                }

                if (callback != null)
                    callback(result);
            });
        }
    }
}
