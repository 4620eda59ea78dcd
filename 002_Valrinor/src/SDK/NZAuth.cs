using System;
using System.Collections.Generic;
using UnityEngine;

using Valrinor.Base;
using Valrinor.SDK.Internal;
using Valrinor.SDK.Internal.IDP;
using Valrinor.Internal;


namespace Valrinor.SDK
{
    public sealed class NZAuth
    {
        /// <summary>
        /// Holds the integrated provider from the last successful login or connect, or null when
        /// none is active. _Login and _Connect set it, and ResetUnityAccount and _Unregister clear
        /// it.
        /// </summary>
        internal static IntegratedIDProvider unityAccount { get; set; }

        public static NZIdpAccount idpAccount
        {
            get
            {
                // The request has no parameters. The parser turns contents["idpAccount"] into an
                // NZIdpAccount, and a null entry, or any exception while reading or building it,
                // becomes a null result.
                return InterfaceBroker.Request<NZIdpAccount>("Valrinor://Auth.getIdpAccount",
                    () => null,
                    (code, description, contents) =>
                    {
                        try
                        {
                            if (contents["idpAccount"] == null)
                            {
                                throw new Exception();
                            }

                            return new NZIdpAccount((Dictionary<string, object>)contents["idpAccount"]);
                        }
                        catch (Exception)
                        {
                            return null;
                        }
                    }
                    ).Acquire(false).content;
            }
        }

        /// <summary>
        /// Returns exactly what idpAccount returns and sends the same request.
        /// </summary>
        [Obsolete]
        public static NZIdpAccount account
        {
            get
            {
                return idpAccount;
            }
        }

        public static bool isAuthorized
        {
            get
            {
                // Reads the flag straight from contents["isAuthorized"] with an unboxing cast; no
                // fallback value is supplied.
                return InterfaceBroker.Request<bool>("Valrinor://Auth.isAuthorized",
                    () => null,
                    (code, description, contents) => (bool)contents["isAuthorized"]
                    ).Acquire(false).content;
            }
        }
        [Obsolete("This API is deprecated since 2.8.0, use NZAuth::valrinorAccessToken instead.")]
        public static string accessToken
        {
            get
            {
                // Uses the same request as valrinorAccessToken but reads the accessToken key from
                // the payload.
                return InterfaceBroker.Request<string>("Valrinor://Auth.getValrinorAccessToken",
                    () => null,
                    (code, description, contents) => (string)contents["accessToken"]
                    ).Acquire(false).content;
            }
        }
        /// <summary>
        /// Shares the Auth.getValrinorAccessToken request with the obsolete accessToken property;
        /// only the key read from contents differs.
        /// </summary>
        public static string valrinorAccessToken
        {
            get
            {
                return InterfaceBroker.Request<string>("Valrinor://Auth.getValrinorAccessToken",
                    () => null,
                    (code, description, contents) => (string)contents["valrinorAccessToken"]
                    ).Acquire(false).content;
            }
        }

        #region Auth
        private static Future<NZResult> _Login(string idpCode, Action<NZResult> callback)
        {
            using(new Logger())
            {
                // For integrated providers the login happens in this process and the server step
                // is an Authorize call. Every other idpCode goes to the Auth.login request with
                // idpCode as its only parameter.
                if (IntegratedIDProvider.IsIntegrated(idpCode))
                {
                    var future = new Future<NZResult>();
                    var accountCandidate = IntegratedIDProvider.Create(idpCode);
                    accountCandidate.Login((result) =>
                    {
                        if (result)
                        {
                            // Only these three keys are filled from the provider, while _Authorize
                            // also reads properties such as nonce and uuid from the same account
                            // object.
                            var account = new NZIdpAccount(new Dictionary<string, object>()
                            {
                                { "idpCode", accountCandidate.idpCode },
                                { "accessToken", accountCandidate.accessToken },
                                { "userId", accountCandidate.userId }
                            });
                            Authorize(account, (result2) =>
                            {
                                // Any failure other than NetworkFailure logs the provider back
                                // out, ignores that result, and leaves unityAccount as it was.
                                // Success and NetworkFailure both keep the provider as
                                // unityAccount.
                                if (!result2.isSuccess && result2.code != NZResult.NZResultCode.NetworkFailure)
                                {
                                    accountCandidate.Logout(_=>{});
                                }
                                else
                                {
                                    unityAccount = accountCandidate;
                                }
                                // The callback is invoked before Produce here; _Connect uses the
                                // opposite order.
                                if (callback != null)
                                {
                                    callback(result2);
                                }
                                future.Produce(result2);
                            });
                        }
                        else
                        {
                            // Any false result from the provider login is reported as
                            // UserCanceled, whatever caused it, and no server request is sent.
                            var cancelResult = NZResult.Create(NZResult.NZResultCode.UserCanceled);
                            if (callback != null)
                            {
                                callback(cancelResult);
                            }
                            future.Produce(cancelResult);
                        }
                    });
                    // The future may still be unresolved at this point; it resolves once the
                    // provider's callback reaches Produce.
                    return future;
                }
                else
                {
                    return InterfaceBroker.RequestAsync("Valrinor://Auth.login",
                        () => new Dictionary<string, object>()
                        {
                            { "idpCode", idpCode }
                        },
                        null,
                        callback);
                }
            }
        }

        public static NZResult Login(string idpCode)
        {
            var future = _Login(idpCode, null);

            // The synchronous Login, Connect, Unauthorize, Logout and Unregister pass true to
            // Acquire, while Authorize and the property getters pass false.
            return future.Acquire(true);
        }

        public static void Login(string idpCode, Action<NZResult> callback)
        {
            _Login(idpCode, callback);
        }

        static Future<NZResult> _Authorize(NZIdpAccount account, Action<NZResult> callback)
        {
            using (new Logger())
            {
                // Sends the account as a nested dictionary of ten fields whose keys differ from
                // some property names; for example, idpUserId is sent as userId and idpAccessToken
                // as accessToken.
                return InterfaceBroker.RequestAsync("Valrinor://Auth.authorize",
                    () => new Dictionary<string, object>()
                    {
                        { "account", new Dictionary<string, object>()
                            {
                                { "idpCode", account.idpCode },
                                { "userId", account.idpUserId },
                                { "accessToken", account.idpAccessToken },
                                { "nonce", account.nonce },
                                { "oculusAppId", account.oculusAppId },
                                { "oculusAppSecret", account.oculusAppSecret },
                                { "uuid", account.uuid },
                                { "serviceUserId", account.serviceUserId },
                                { "sdkVer", account.sdkVer },
                                { "clientId", account.clientId },
                            }
                        }
                    },
                    null,
                    callback);
            }
        }

        public static NZResult Authorize(NZIdpAccount account)
        {
            NZDebug.Verbose("Authorize Sync");
            var future = _Authorize(account, null);

            return future.Acquire(false);
        }

        public static void Authorize(NZIdpAccount account, Action<NZResult> callback)
        {
            _Authorize(account, callback);
        }

        static Future<NZResult> _ConnectWithAccount(NZIdpAccount account, Action<NZResult> callback)
        {
            using (new Logger())
            {
                // Unlike _Authorize, this sends the whole account through AsDictionary rather than
                // a hand-picked field list.
                return InterfaceBroker.RequestAsync("Valrinor://Auth.connectWithAccount",
                    () => new Dictionary<string, object>()
                    {
                        { "account", account.AsDictionary() }
                    },
                    null,
                    callback);
            }
        }

        /// <summary>
        /// Private helper used by _Connect; it has no synchronous counterpart.
        /// </summary>
        static void ConnectWithAccount(NZIdpAccount account, Action<NZResult> callback)
        {
            _ConnectWithAccount(account, callback);
        }

        private static Future<NZResult> _Connect(string idpCode, Action<NZResult> callback)
        {
            using(new Logger())
            {
                if (IntegratedIDProvider.IsIntegrated(idpCode))
                {
                    var future = new Future<NZResult>();
                    // Unlike _Login, this replaces unityAccount as soon as the provider login has
                    // succeeded, before the connect request returns.
                    var accountCandidate = IntegratedIDProvider.Create(idpCode);
                    accountCandidate.Login((result) =>
                    {
                        if (result)
                        {
                            unityAccount = accountCandidate;
                            var account = new NZIdpAccount(new Dictionary<string, object>()
                            {
                                { "idpCode", unityAccount.idpCode },
                                { "accessToken", unityAccount.accessToken },
                                { "userId", unityAccount.userId }
                            });
                            ConnectWithAccount(account, result2 =>
                            {
                                // Any failure, including NetworkFailure, undoes the earlier
                                // assignment through ResetUnityAccount. That call also logs the
                                // provider out and deletes the NZ_LastIdpCode preference.
                                if (!result2.isSuccess)
                                {
                                    ResetUnityAccount();
                                }
                                // Produce runs before the callback here, the reverse of _Login.
                                future.Produce(result2);
                                if (callback != null)
                                {
                                    callback(result2);
                                }
                            });
                        }
                        else
                        {
                            var cancelResult = NZResult.Create(NZResult.NZResultCode.UserCanceled);
                            if (callback != null)
                            {
                                callback(cancelResult);
                            }
                            future.Produce(cancelResult);
                        }
                    });
                    return future;
                }
                // Non-integrated idpCodes go to the Auth.connect request with idpCode as the only
                // parameter.
                return InterfaceBroker.RequestAsync("Valrinor://Auth.connect",
                    () => new Dictionary<string, object>()
                    {
                        { "idpCode", idpCode }
                    },
                    null,
                    callback);
            }
        }

        public static NZResult Connect(string idpCode)
        {
            var future = _Connect(idpCode, null);

            return future.Acquire(true);
        }

        public static void Connect(string idpCode, Action<NZResult> callback)
        {
            _Connect(idpCode, callback);
        }

        static Future<NZResult> _Unauthorize(Action<NZResult> callback)
        {
            using (new Logger())
            {
                // Sends an empty parameter dictionary. This request is also the server half of
                // Logout and Unregister when an integrated provider is active.
                return InterfaceBroker.RequestAsync("Valrinor://Auth.unauthorize",
                    () => new Dictionary<string, object>(),
                    null,
                    callback);
            }
        }

        public static NZResult Unauthorize()
        {
            var future = _Unauthorize(null);

            return future.Acquire(true);
        }

        public static void Unauthorize(Action<NZResult> callback)
        {
            _Unauthorize(callback);
        }

        static Future<NZResult> _Logout(Action<NZResult> callback)
        {
            using(new Logger())
            {
                // With an integrated provider active, local state is cleared and the server is
                // asked to unauthorize instead of receiving Auth.logout. The caller gets the
                // Unauthorize result.
                if (unityAccount != null)
                {
                    var future = new Future<NZResult>();
                    // Runs before the server call, so the provider is logged out and unityAccount
                    // is null even if Unauthorize later fails.
                    ResetUnityAccount();
                    Unauthorize(result =>
                    {
                        future.Produce(result);
                        if (callback != null)
                        {
                            callback(result);
                        }
                    });
                    return future;
                }
                return InterfaceBroker.RequestAsync("Valrinor://Auth.logout",
                    () => new Dictionary<string, object>(),
                    null,
                    callback);
            }
        }

        public static NZResult Logout()
        {
            var future = _Logout(null);

            return future.Acquire(true);
        }

        public static void Logout(Action<NZResult> callback)
        {
            _Logout(callback);
        }

        static Future<NZResult> _Unregister(Action<NZResult> callback)
        {
            using(new Logger())
            {
                // The integrated path unauthorizes on the server first and then unregisters the
                // provider, ignoring that result. It clears unityAccount whatever Unauthorize
                // returned.
                if (unityAccount != null)
                {
                    var future = new Future<NZResult>();
                    Unauthorize(result =>
                    {
                        // Unlike ResetUnityAccount, this path does not log the provider out or
                        // delete the NZ_LastIdpCode preference.
                        unityAccount.Unregister((_) => { });
                        unityAccount = null;
                        if (callback != null)
                        {
                            callback(result);
                        }
                        future.Produce(result);
                    });
                    return future;
                }
                return InterfaceBroker.RequestAsync("Valrinor://Auth.unregister",
                    () => new Dictionary<string, object>(),
                    null,
                    callback);
            }
        }

        public static NZResult Unregister()
        {
            var future = _Unregister(null);

            return future.Acquire(true);
        }

        public static void Unregister(Action<NZResult> callback)
        {
            _Unregister(callback);
        }
        /// <summary>
        /// A call while unityAccount is null only logs a warning and returns. Otherwise the
        /// provider's Logout is fired with its result ignored, the field is cleared, and the
        /// NZ_LastIdpCode key is removed from PlayerPrefs.
        /// </summary>
        internal static void ResetUnityAccount()
        {
            if (unityAccount == null)
            {
                NZDebug.Warning("NZAuth::ResetUnityAccount : account already null");
                return;
            }
            NZDebug.Verbose("NZAuth::ResetUnityAccount");
            unityAccount.Logout((_) => { });
            unityAccount = null;
            PlayerPrefs.DeleteKey("NZ_LastIdpCode");
        }
        #endregion
    }
}
