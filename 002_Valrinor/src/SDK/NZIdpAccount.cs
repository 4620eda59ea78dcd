/*
 * Holds the login credentials for one identity provider as string-keyed entries in the NZObject
 * base, with each credential under a fixed key. Callers build an account through the static
 * Create*Account factories. Each factory writes the provider code under "idpCode" together with
 * userId, accessToken and that provider's extra fields. The read-only properties read those
 * entries back by key, passing null as the fallback. The internal constructors stop other
 * assemblies from creating an account directly, and the dictionary constructor hands an existing
 * set of entries to the base.
 */
using System.Collections.Generic;
using Valrinor.Internal;
using Valrinor.Base;

namespace Valrinor.SDK
{
    /// <summary>
    /// Marks the type for .NET serialization by formatters that honor the attribute.
    /// </summary>
    [System.Serializable]
    public sealed class NZIdpAccount : NZObject<string, object>
    {
        #region constants

        /// <summary>
        /// Provider code strings stored under the idpCode key: each factory writes one, and the
        /// idpCode property reads it back.
        /// </summary>
        public sealed class NZIdpCode
        {
            public static readonly string OpenKakao  = "openKakao";
            public static readonly string Kakao1     = "kakao1";
            public static readonly string Kakao2     = "kakao2";
            public static readonly string Google     = "google";
            public static readonly string Facebook   = "facebook";
            public static readonly string Device     = "zd3";
            public static readonly string Oculus     = "oculus";
        };

        /// <summary>
        /// Keys shared by the factories that write entries and the properties that read them, so
        /// any change to a key must match on both sides.
        /// </summary>
        private static readonly string keyAccessToken       = "accessToken";
        private static readonly string keyUserId            = "userId";
        private static readonly string keyIdpCode           = "idpCode";
        private static readonly string keyClientId          = "clientId";
        private static readonly string keySdkVer            = "sdkVer";
        private static readonly string keyServiceUserId     = "serviceUserId";
        private static readonly string keyUuid              = "uuid";
        private static readonly string keyOculusAppId       = "oculusAppId";
        private static readonly string keyOculusAppSecret   = "oculusAppSecret";
        private static readonly string keyNonce             = "nonce";
        #endregion constants;

        #region constructors
        internal NZIdpAccount() : base()
        {
        }

        /// <summary>
        /// Takes its entries from dic through the base constructor, so the properties read whatever
        /// keys dic holds.
        /// </summary>
        internal NZIdpAccount(Dictionary<string, object> dic) : base(dic)
        {
        }
        #endregion constructors

        #region properties

        public string idpAccessToken
        {
            // Each getter asks the base for the entry under its key as a string, with null passed
            // as the default.
            get { return this.GetValueOrDefault<string, string>(keyAccessToken, null); }
        }

        public string idpUserId
        {
            get { return this.GetValueOrDefault<string, string>(keyUserId, null); }
        }

        public string idpCode
        {
            get { return this.GetValueOrDefault<string, string>(keyIdpCode, null); }
        }

        /// <summary>
        /// clientId and sdkVer are written only by CreateKakao1Account; serviceUserId and uuid are
        /// written only by CreateKakao2Account.
        /// </summary>
        public string clientId
        {
            get { return this.GetValueOrDefault<string, string>(keyClientId, null); }
        }

        public string sdkVer
        {
            get { return this.GetValueOrDefault<string, string>(keySdkVer, null); }
        }

        public string serviceUserId
        {
            get { return this.GetValueOrDefault<string, string>(keyServiceUserId, null); }
        }

        public string uuid
        {
            get { return this.GetValueOrDefault<string, string>(keyUuid, null); }
        }

        /// <summary>
        /// nonce, oculusAppId and oculusAppSecret are written only by CreateOculusAccount.
        /// </summary>
        public string nonce
        {
            get { return this.GetValueOrDefault<string, string>(keyNonce, null); }
        }

        public string oculusAppId
        {
            get { return this.GetValueOrDefault<string, string>(keyOculusAppId, null); }
        }

        public string oculusAppSecret
        {
            get { return this.GetValueOrDefault<string, string>(keyOculusAppSecret, null); }
        }
        #endregion properties

        #region publics

        #region create_account
        public static NZIdpAccount CreateGoogleAccount(string userId, string accessToken)
        {
            // Each factory runs inside a using block that creates a Logger and disposes it when
            // the account is returned.
            using (new Logger())
            {
                var account = new NZIdpAccount();
                // Google and Facebook accounts carry just three entries: idpCode, userId and
                // accessToken.
                account[keyIdpCode] = NZIdpAccount.NZIdpCode.Google;
                account[keyUserId] = userId;
                account[keyAccessToken] = accessToken;

                return account;
            }
        }

        public static NZIdpAccount CreateFacebookAccount(string userId, string accessToken)
        {
            using (new Logger())
            {
                var account = new NZIdpAccount();
                account[keyIdpCode] = NZIdpAccount.NZIdpCode.Facebook;
                account[keyUserId] = userId;
                account[keyAccessToken] = accessToken;

                return account;
            }
        }

        /// <summary>
        /// Oculus accounts add the nonce, app id and app secret to the user id and token, six
        /// entries in all, with idpCode "oculus".
        /// </summary>
        public static NZIdpAccount CreateOculusAccount(
            string userId, 
            string accessToken, 
            string nonce, 
            string appId, 
            string appSecret)
        {
            using (new Logger())
            {
                var account = new NZIdpAccount();
                account[keyIdpCode] = NZIdpAccount.NZIdpCode.Oculus;
                account[keyUserId] = userId;
                account[keyAccessToken] = accessToken;
                account[keyNonce] = nonce;
                account[keyOculusAppId] = appId;
                account[keyOculusAppSecret] = appSecret;

                return account;
            }
        }

        /// <summary>
        /// Kakao1 stores the client id and SDK version, while the Kakao2 factory below stores
        /// serviceUserId and uuid instead; both keep userId and accessToken.
        /// </summary>
        public static NZIdpAccount CreateKakao1Account(string userId, string accessToken, string clientId, string sdkVer)
        {
            using (new Logger())
            {
                var account = new NZIdpAccount();
                account[keyIdpCode] = NZIdpAccount.NZIdpCode.Kakao1;
                account[keyUserId] = userId;
                account[keyAccessToken] = accessToken;
                account[keyClientId] = clientId;
                account[keySdkVer] = sdkVer;

                return account;
            }
        }

        public static NZIdpAccount CreateKakao2Account(string userId, string accessToken, string serviceUserId, string uuid)
        {
            using (new Logger())
            {
                var account = new NZIdpAccount();
                account[keyIdpCode] = NZIdpAccount.NZIdpCode.Kakao2;
                account[keyUserId] = userId;
                account[keyAccessToken] = accessToken;
                account[keyServiceUserId] = serviceUserId;
                account[keyUuid] = uuid;

                return account;
            }
        }

        #endregion create_account

        #endregion publics
    }
}
