/*
 * Builds the request messages the SDK sends over its session and turns them into strings. Each
 * static factory checks its inputs, fills a body dictionary from its arguments and from shared
 * state (NZCore.instance, NZSystemInternal.instance, NZSystem, NZUnity), and pairs it with a
 * scheme-style URI and an empty header. The header can later carry a transaction number through
 * transactionNo. RequestString, EncodedRequestString and ToString then serialize the uri, header
 * and body. Factories return null instead of throwing: bad input returns early, and every factory
 * except LoginRequest logs caught exceptions with NZDebug.Exception.
 */
using System.Collections.Generic;
using GalraLin.Common;
using GalraLin.SDK;

namespace GalraLin.Internal
{
	/// <summary>
	/// The uri and body references are fixed at construction, but header and body are handed out by
	/// reference and can still be changed. Both constructors are internal, so code outside the
	/// assembly gets instances only through the static factories below.
	/// </summary>
	public sealed class NZSessionRequest
	{
		/// <summary>
		/// Header key read and written by transactionNo. Because it lives in the header rather than
		/// the body, it never collides with the per-request body fields.
		/// </summary>
		private static readonly string keyTransactionNo = "txNo";

		/// <summary>
		/// Set once by a constructor; no member of the class changes it afterwards.
		/// </summary>
		private string _uri;
		/// <summary>
		/// Can be null if the three-argument constructor was given null; the transactionNo getter
		/// and setter both allow for that.
		/// </summary>
		private Dictionary<string, object> _header;
		/// <summary>
		/// Stored by reference, so entries a caller adds through body after construction show up in
		/// every later serialization.
		/// </summary>
		private Dictionary<string, object> _body;

		/// <summary>
		/// Keeps the header exactly as passed, including null, without copying it.
		/// </summary>
		internal NZSessionRequest(string uri, Dictionary<string, object> header, Dictionary<string, object> body)
		{
			this._uri = uri;
			this._header = header;
			this._body = body;
		}

		/// <summary>
		/// Every factory in this class uses this overload, so each request it builds starts with
		/// its own empty header.
		/// </summary>
		internal NZSessionRequest(string uri, Dictionary<string, object> body)
		{
			this._uri = uri;
			this._header = new Dictionary<string, object>();
			this._body = body;
		}

		public string uri
		{
			get { return _uri; }
		}

		/// <summary>
		/// Returns the live dictionary, not a copy; adding or removing keys here changes what
		/// RequestString and ToString produce.
		/// </summary>
		public Dictionary<string, object> header
		{
			get { return _header; }
		}

		public Dictionary<string, object> body
		{
			get { return _body; }
		}

		/// <summary>
		/// Reads and writes the "txNo" entry of the header. A missing entry and a stored 0 both
		/// read back as 0, so 0 cannot be told apart from "not set".
		/// </summary>
		public int transactionNo
		{
			get
			{
				if (_header != null && _header.ContainsKey(keyTransactionNo))
				{
					// This is an unboxing cast, so the stored object must be a boxed int, which is
					// what the setter writes. A boxed long or another numeric type under "txNo"
					// would throw InvalidCastException here.
					return (int)_header[keyTransactionNo];
				}
				return 0;
			}
			set
			{
				// Creates a header on demand when the constructor received null, so assigning a
				// transaction number never fails because the header is missing.
				if (_header == null)
				{
					_header = new Dictionary<string, object>();
				}

				// After the remove and the indexer assignment, exactly one "txNo" entry holds the
				// new value. For example, setting 7 when 3 was stored leaves txNo = 7.
				if (_header.ContainsKey(keyTransactionNo))
				{
					_header.Remove(keyTransactionNo);
				}

				_header[keyTransactionNo] = value;
			}
		}

		/// <summary>
		/// How long the reply is waited for, in milliseconds; 0 or less waits the session's timeout.
		/// </summary>
		internal long timeout { get; set; }

		//
		// Utility

		public override string ToString()
		{
			// Produces an object-shaped string {"uri":"...","header":...,"body":...}. The uri is
			// placed between quotes exactly as given, while header and body go through
			// NZJson.ObjectToJson. This is a different layout from the positional array that
			// RequestString returns.
			return "{" +
				string.Format("\"uri\":\"{0}\",\"header\":{1},\"body\":{2}", uri, NZJson.ObjectToJson(header), NZJson.ObjectToJson(body)) +
					"}";
		}

		public string RequestString()
		{
			// Serializes a three-element list in the fixed order uri, header, body. Anything that
			// reads this form by position depends on that order, so swapping elements changes what
			// every request means.
			return NZJson.ObjectToJson(new List<object> { _uri, _header, _body });
		}

		public string EncodedRequestString()
		{
			// Encodes the array form from RequestString, not ToString's object form.
			string json = RequestString();
			// The JSON text is turned into UTF-8 bytes, so non-ASCII characters in any value take
			// more than one byte before encoding.
			byte[] bytesToEncode = System.Text.Encoding.UTF8.GetBytes(json);
			// Standard Base64 turns every 3 bytes into 4 characters and pads the end. For example,
			// a 10-byte UTF-8 string becomes ceil(10/3)*4 = 16 characters ending in "==".
			return System.Convert.ToBase64String(bytesToEncode);
		}

		//
		// Request Methods

		private static readonly string keySerialNo = "serialNo";
		/// <summary>
		/// These are the body field names used by the factories. Each factory adds a given key at
		/// most once, because Dictionary.Add throws ArgumentException on a duplicate key and the
		/// surrounding catch would turn that into a null request.
		/// </summary>
		private static readonly string keyIdpId = "idpId";
		private static readonly string keyAccessToken = "accessToken";
		private static readonly string keyZAT = "zat";
		private static readonly string keyLoginType = "loginType";
		/// <summary>
		/// These two are field values, not keys: the login factories write one of them under
		/// "loginType" depending on their autoLogin flag.
		/// </summary>
		private static readonly string keyLoginType_Auto = "auto";
		private static readonly string keyLoginType_Manual = "manual";
		private static readonly string keyPublicKeyUrl = "publicKeyUrl";
		private static readonly string keySignature = "signature";
		private static readonly string keySalt = "salt";
		private static readonly string keyTimestamp = "timestamp";
		private static readonly string keyBundleId = "bundleId";
		private static readonly string keyGspAppId = "gspAppId";
		private static readonly string keyGspAppSecret = "gspAppSecret";
		private static readonly string keyOculusAppId = "oculusAppId";
		private static readonly string keyOculusAppSecret = "oculusAppSecret";
		private static readonly string keyNonce = "nonce";

		/// <summary>
		/// Common field names shared by the auth, profile, leaderboard, log, promotion and message
		/// factories.
		/// </summary>
		private static readonly string keyAppId = "appId";
        private static readonly string keyAppSecret = "appSecret";
		private static readonly string keyAppVer = "appVer";
		private static readonly string keySdkVer = "sdkVer";
		private static readonly string keyOS = "os";
		private static readonly string keyMarket = "market";
		private static readonly string keyLanguage = "lang";
		private static readonly string keyCountry = "country";
		private static readonly string keyDeviceId = "deviceId";
		private static readonly string keyTelecom = "telecom";
		private static readonly string keyDeviceModel = "deviceModel";
		private static readonly string keyOSVer = "osVer";
		private static readonly string keyNetwork = "network";
		private static readonly string keyPlayerId = "playerId";
		private static readonly string keyCouponCode = "couponCode";
		private static readonly string keyDeviceNick = "deviceNick";
		private static readonly string keyModUser = "modUser";
		private static readonly string keyLeaderboardId = "leaderboardId";
		private static readonly string keyScore = "score";
		private static readonly string keyKey = "key";
		/// <summary>
		/// The rank range goes out as "fromRank" and "toRank", even though the C# names say Begin
		/// and End.
		/// </summary>
		private static readonly string keyBeginRanking = "fromRank";
		private static readonly string keyEndRanking = "toRank";
		private static readonly string keyCode = "code";
		private static readonly string keyTag1 = "tag1";
		private static readonly string keyTag2 = "tag2";
		private static readonly string keyLogBody = "logBody";
		private static readonly string keyEventId = "eventId";
		private static readonly string keyEventData = "eventData";
		private static readonly string keySequence = "seq";
		/// <summary>
		/// The plural wire name "heartbeatIntervals" carries the single interval value passed to
		/// HeartbeatRequest.
		/// </summary>
		private static readonly string keyHeartbeatInterval = "heartbeatIntervals";
		private static readonly string keyFields = "fields";
		private static readonly string keyPlayerIds = "playerIds";
		private static readonly string keyIdpCode = "idpCode";
		private static readonly string keyIdpIds = "idpIds";
		private static readonly string keyCustomProperty = "customProperty";
		private static readonly string keyAgreement = "agreement";
		/// <summary>
		/// Holds the same wire string as keyLanguage, so SetLanguageCodeRequest writes its code
		/// under the same "lang" field that the login factories fill from the system language.
		/// </summary>
		private static readonly string keyLanguageCode = "lang";
        /// <summary>
        /// The message factories send the local player's id under this key instead of "playerId".
        /// </summary>
        private static readonly string keyReceiverId = "receiverId";
        private static readonly string keyMessageIds = "messageIds";
        private static readonly string keyMessageBoxId = "messageBoxId";
        private static readonly string keyCount = "count";
        private static readonly string keyNextPageKey = "nextPageKey";
        private static readonly string keyStates = "states";

		/// <summary>
		/// Login request.
		/// 
		/// Make request for login with zat or with the account's identity provider.
		/// </summary>
		/// <param name="account"> account </param>
		/// <param name="authData"> authData </param>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest LoginRequest(NZAccount account, NZAuthData authData)
		{
			// The account must be non-null and valid even when a valid authData is supplied,
			// because this check runs first. A null account returns null without authData being
			// looked at.
			if (account == null || !account.IsValid())
			{
				return null;
			}

			// A valid ZAT takes priority over the account's identity provider and is sent as an
			// automatic login (autoLogin true). Every identity-provider branch below passes false,
			// which sends "manual".
			if (authData != null && authData.IsValid())
			{
				return ZATLoginRequest(authData, true);
			}

			// Chooses a factory from account.idpCode; for example, a Steam account goes to
			// SteamLoginRequest. An idpCode that matches none of the six branches falls through to
			// null. This method has no try/catch of its own; only failures inside the factories it
			// calls are logged and turned into null.
			if (account.idpCode.Equals(NZAccount.NZIdpCode.Device))
			{
				return DeviceLoginRequest(account, false);
			}
			else if (account.idpCode.Equals(NZAccount.NZIdpCode.Facebook))
			{
				return FacebookLoginRequest(account, false);
			}
			else if (account.idpCode.Equals(NZAccount.NZIdpCode.AppleGameCenter))
			{
				return AppleGameCenterLoginRequest(account, false);
			}
			else if (account.idpCode.Equals(NZAccount.NZIdpCode.GSP))
			{
				return GSPLoginRequest(account, false);
			}
			else if (account.idpCode.Equals(NZAccount.NZIdpCode.Steam))
			{
				return SteamLoginRequest(account, false);
			}
			else if (account.idpCode.Equals(NZAccount.NZIdpCode.Oculus))
			{
				return OculusLoginRequest(account, false);
			}

			return null;
		}

		/// <summary>
		/// ZAT Login request.
		/// 
		/// Make request for login with zat.
		/// </summary>
		/// <param name="authData"> NZAuthData </param>
		/// <param name="autoLogin"> true if automatic login, false otherwise. </param>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest ZATLoginRequest(NZAuthData authData, bool autoLogin)
		{
			// Any exception raised while reading configuration or system values is caught below,
			// logged with NZDebug.Exception, and turned into a null return. Callers therefore only
			// need to check the result for null.
			try
			{
				if (authData == null || !authData.IsValid())
				{
					return null;
				}

				// Logs in again with an existing player id and ZAT instead of an identity-provider
				// token.
				string uri = "auth://v2/zat/login";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
                body.Add(keyAppSecret, NZCore.instance.configuration.appSecret);
				body.Add(keyPlayerId, authData.playerId);
				// The ZAT goes out under "zat" and is taken from authData.valrinorAccessToken.
				body.Add(keyZAT, authData.valrinorAccessToken);
				body.Add(keyDeviceId, NZSystemInternal.instance.deviceId);
				body.Add(keyCountry, NZSystemInternal.instance.countryCode);
				body.Add(keyLanguage, NZSystemInternal.instance.languageCode);
				body.Add(keyAppVer, NZCore.instance.configuration.appVersion);
				body.Add(keySdkVer, NZUnity.sdkVersion);
				body.Add(keyOS, NZSystemInternal.instance.os);
				body.Add(keyMarket, NZCore.instance.configuration.market);
				body.Add(keyTelecom, NZSystemInternal.instance.telecom);
				body.Add(keyDeviceModel, NZSystemInternal.instance.deviceModel);
				body.Add(keyOSVer, NZSystemInternal.instance.osVersion);
				body.Add(keyNetwork, NZSystemInternal.instance.networkType);
				// The autoLogin flag sets loginType: true gives "auto", false gives "manual".
				body.Add(keyLoginType, autoLogin ? keyLoginType_Auto : keyLoginType_Manual);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Device login request.
		/// 
		/// Make requuest for login with device id.
		/// </summary>
		/// <param name="account"> NZAccount </param>
		/// <param name="autoLogin"> true if automatic login, false otherwise. </param>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest DeviceLoginRequest(NZAccount account, bool autoLogin)
		{
			try
			{
				// Same null and IsValid guard as LoginRequest, so a direct call with an unusable
				// account also returns null.
				if (account == null || !account.IsValid())
				{
					return null;
				}

				string uri = "auth://v2/auth/loginValrinorDevice3";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
                body.Add(keyAppSecret, NZCore.instance.configuration.appSecret);
				// For a device login the account's userId is sent under "deviceId", and the system
				// device id is not sent. The serial number comes from NZSystemInternal.
				body.Add(keyDeviceId, account.userId);
				body.Add(keySerialNo, NZSystemInternal.instance.serialNo);
				body.Add(keyAccessToken, account.accessToken);
				body.Add(keyCountry, NZSystemInternal.instance.countryCode);
				body.Add(keyLanguage, NZSystemInternal.instance.languageCode);
				body.Add(keyAppVer, NZCore.instance.configuration.appVersion);
				body.Add(keySdkVer, NZUnity.sdkVersion);
				body.Add(keyOS, NZSystemInternal.instance.os);
				body.Add(keyMarket, NZCore.instance.configuration.market);
				body.Add(keyTelecom, NZSystemInternal.instance.telecom);
				body.Add(keyDeviceModel, NZSystemInternal.instance.deviceModel);
				body.Add(keyOSVer, NZSystemInternal.instance.osVersion);
				body.Add(keyNetwork, NZSystemInternal.instance.networkType);
				body.Add(keyLoginType, autoLogin ? keyLoginType_Auto : keyLoginType_Manual);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Facebook login request.
		/// 
		/// Make request for login with facebook id.
		/// </summary>
		/// <param name="account"> NZAccount </param>
		/// <param name="autoLogin"> true if automatic login, false otherwise. </param>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest FacebookLoginRequest(NZAccount account, bool autoLogin)
		{
			try
			{
				// Rejects a null or invalid account before anything is read from shared state.
				if (account == null || !account.IsValid())
				{
					return null;
				}

				string uri = "auth://v2/auth/loginFacebook";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
                body.Add(keyAppSecret, NZCore.instance.configuration.appSecret);
				// The Facebook user id goes under "idpId", and "deviceId" holds the system device
				// id. Unlike the device login, no serial number is sent.
				body.Add(keyIdpId, account.userId);
				body.Add(keyDeviceId, NZSystemInternal.instance.deviceId);
				body.Add(keyAccessToken, account.accessToken);
				body.Add(keyCountry, NZSystemInternal.instance.countryCode);
				body.Add(keyLanguage, NZSystemInternal.instance.languageCode);
				body.Add(keyAppVer, NZCore.instance.configuration.appVersion);
				body.Add(keySdkVer, NZUnity.sdkVersion);
				body.Add(keyOS, NZSystemInternal.instance.os);
				body.Add(keyMarket, NZCore.instance.configuration.market);
				body.Add(keyTelecom, NZSystemInternal.instance.telecom);
				// deviceModel is read from the static NZSystem here, while the ZAT, device, Game
				// Center, GSP and Steam logins read NZSystemInternal.instance.deviceModel.
				body.Add(keyDeviceModel, NZSystem.deviceModel);
				body.Add(keyOSVer, NZSystemInternal.instance.osVersion);
				body.Add(keyNetwork, NZSystemInternal.instance.networkType);
				body.Add(keyLoginType, autoLogin ? keyLoginType_Auto : keyLoginType_Manual);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Oculus login request.
		/// 
		/// Make request for login with oculus id.
		/// </summary>
		/// <param name="account"> NZAccount </param>
		/// <param name="autoLogin"> true if automatic login, false otherwise. </param>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest OculusLoginRequest(NZAccount account, bool autoLogin)
		{
			try
			{
				// Same account guard as the other identity-provider logins.
				if (account == null || !account.IsValid())
				{
					return null;
				}
					
				string uri = "auth://v2/auth/loginOculus";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
                body.Add(keyAppSecret, NZCore.instance.configuration.appSecret);
				body.Add(keyIdpId, account.userId);
				body.Add(keyDeviceId, NZSystemInternal.instance.deviceId);
				// Sends both the system device id and the serial number, together with the Oculus
				// user id under "idpId".
				body.Add(keySerialNo, NZSystemInternal.instance.serialNo);
				body.Add(keyAccessToken, account.accessToken);
				body.Add(keyCountry, NZSystemInternal.instance.countryCode);
				body.Add(keyLanguage, NZSystemInternal.instance.languageCode);
				body.Add(keyAppVer, NZCore.instance.configuration.appVersion);
				body.Add(keySdkVer, NZUnity.sdkVersion);
				body.Add(keyOS, NZSystemInternal.instance.os);
				body.Add(keyMarket, NZCore.instance.configuration.market);
				body.Add(keyTelecom, NZSystemInternal.instance.telecom);
				// As in the Facebook login, deviceModel comes from the static NZSystem.
				body.Add(keyDeviceModel, NZSystem.deviceModel);
				body.Add(keyOSVer, NZSystemInternal.instance.osVersion);
				body.Add(keyNetwork, NZSystemInternal.instance.networkType);
				body.Add(keyLoginType, autoLogin ? keyLoginType_Auto : keyLoginType_Manual);
				// Oculus adds the account's nonce and its own Oculus app id and secret on top of
				// the common login fields.
				body.Add(keyNonce, account.nonce);
				body.Add(keyOculusAppId, account.oculusAppId);
				body.Add(keyOculusAppSecret, account.oculusAppSecret);
				
				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}
			
			return null;
		}

		/// <summary>
		/// GameCenter login request.
		/// 
		/// Make request for login with gameCenter id.
		/// </summary>
		/// <param name="account"> NZAccount </param>
		/// <param name="autoLogin"> true if automatic login, false otherwise. </param>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest AppleGameCenterLoginRequest(NZAccount account, bool autoLogin)
		{
			try
			{
				// Same account guard as the other identity-provider logins.
				if (account == null || !account.IsValid())
				{
					return null;
				}
					
				string uri = "auth://v2/auth/loginAppleGameCenter";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
                body.Add(keyAppSecret, NZCore.instance.configuration.appSecret);
				// The Game Center player id goes under "idpId"; this login sends no access token.
				body.Add(keyIdpId, account.userId);
				body.Add(keyDeviceId, NZSystemInternal.instance.deviceId);
				body.Add(keyCountry, NZSystemInternal.instance.countryCode);
				body.Add(keyLanguage, NZSystemInternal.instance.languageCode);
				body.Add(keyAppVer, NZCore.instance.configuration.appVersion);
				body.Add(keySdkVer, NZUnity.sdkVersion);
				body.Add(keyOS, NZSystemInternal.instance.os);
				body.Add(keyMarket, NZCore.instance.configuration.market);
				body.Add(keyTelecom, NZSystemInternal.instance.telecom);
				body.Add(keyDeviceModel, NZSystemInternal.instance.deviceModel);
				body.Add(keyOSVer, NZSystemInternal.instance.osVersion);
				body.Add(keyNetwork, NZSystemInternal.instance.networkType);
				// These are the Game Center identity-verification values: public key URL,
				// signature, salt and timestamp come from the account, and the bundle id comes
				// from the system.
				body.Add(keyPublicKeyUrl, account.publicKeyUrl);
				body.Add(keySignature, account.signature);
				body.Add(keySalt, account.salt);
				body.Add(keyTimestamp, account.timestamp);
				body.Add(keyBundleId, NZSystemInternal.instance.bundleId);
				body.Add(keyLoginType, autoLogin ? keyLoginType_Auto : keyLoginType_Manual);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// GSP login request.
		/// </summary>
		/// <param name="account"> NZAccount </param>
		/// <param name="autoLogin"> true if automatic login, false otherwise. </param>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest GSPLoginRequest(NZAccount account, bool autoLogin)
		{
			try
			{
				// Same account guard as the other identity-provider logins.
				if (account == null || !account.IsValid())
				{
					return null;
				}
					
				string uri = "auth://v2/auth/loginGSP";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
                body.Add(keyAppSecret, NZCore.instance.configuration.appSecret);
				body.Add(keyIdpId, account.userId);
				body.Add(keyDeviceId, NZSystemInternal.instance.deviceId);
				body.Add(keySerialNo, NZSystemInternal.instance.os);
				// The account's access token is sent as given; its format is not checked here.
				body.Add(keyAccessToken, account.accessToken);
				body.Add(keyCountry, NZSystemInternal.instance.countryCode);
				body.Add(keyLanguage, NZSystemInternal.instance.languageCode);
				body.Add(keyAppVer, NZCore.instance.configuration.appVersion);
				body.Add(keySdkVer, NZUnity.sdkVersion);
				body.Add(keyOS, NZSystemInternal.instance.os);
				body.Add(keyMarket, NZCore.instance.configuration.market);
				body.Add(keyTelecom, NZSystemInternal.instance.telecom);
				body.Add(keyDeviceModel, NZSystemInternal.instance.deviceModel);
				body.Add(keyOSVer, NZSystemInternal.instance.osVersion);
				body.Add(keyNetwork, NZSystemInternal.instance.networkType);
				// The GSP app id and secret come from the account, not from the SDK configuration.
				body.Add(keyGspAppId, account.gspAppId);
				body.Add(keyGspAppSecret, account.gspAppSecret);
				body.Add(keyLoginType, autoLogin ? keyLoginType_Auto : keyLoginType_Manual);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Steam login request.
		/// </summary>
		/// <param name="account"> NZAccount </param>
		/// <param name="autoLogin"> true if automatic login, false otherwise. </param>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest SteamLoginRequest(NZAccount account, bool autoLogin)
		{
			try
			{
				// Same account guard as the other identity-provider logins.
				if (account == null || !account.IsValid())
				{
					return null;
				}
					
				// Sends the same field set as the GSP login, minus the GSP app id and secret.
				string uri = "auth://v2/auth/loginSteam";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
                body.Add(keyAppSecret, NZCore.instance.configuration.appSecret);
				body.Add(keyIdpId, account.userId);
				body.Add(keyDeviceId, NZSystemInternal.instance.deviceId);
				body.Add(keySerialNo, NZSystemInternal.instance.os);
				body.Add(keyAccessToken, account.accessToken);
				body.Add(keyCountry, NZSystemInternal.instance.countryCode);
				body.Add(keyLanguage, NZSystemInternal.instance.languageCode);
				body.Add(keyAppVer, NZCore.instance.configuration.appVersion);
				body.Add(keySdkVer, NZUnity.sdkVersion);
				body.Add(keyOS, NZSystemInternal.instance.os);
				body.Add(keyMarket, NZCore.instance.configuration.market);
				body.Add(keyTelecom, NZSystemInternal.instance.telecom);
				body.Add(keyDeviceModel, NZSystemInternal.instance.deviceModel);
				body.Add(keyOSVer, NZSystemInternal.instance.osVersion);
				body.Add(keyNetwork, NZSystemInternal.instance.networkType);
				body.Add(keyLoginType, autoLogin ? keyLoginType_Auto : keyLoginType_Manual);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// ZAT Logout request.
		/// 
		/// Make request for logout with zat.
		/// </summary>
		/// <param name="authData"> NZAuthData </param>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest ZATLogoutRequest(NZAuthData authData)
		{
			try
			{
				// A logout needs a valid ZAT; without one no request is built.
				if (authData == null || !authData.IsValid())
				{
					return null;
				}

				// Sends a smaller field set than login, with no country, language, telecom or
				// network fields.
				string uri = "auth://v2/zat/logout";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
                body.Add(keyAppSecret, NZCore.instance.configuration.appSecret);
				body.Add(keyPlayerId, authData.playerId);
				body.Add(keyAppVer, NZCore.instance.configuration.appVersion);
				body.Add(keySdkVer, NZUnity.sdkVersion);
				body.Add(keyOS, NZSystemInternal.instance.os);
				body.Add(keyMarket, NZCore.instance.configuration.market);
				// deviceId comes from the static NZSystem.deviceId here, while ZATRefreshRequest
				// reads NZSystemInternal.instance.deviceId.
				body.Add(keyDeviceId, NZSystem.deviceId);
				body.Add(keyZAT, authData.valrinorAccessToken);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// ZAT Refresh request.
		/// 
		/// Make request for refreshing zat.
		/// </summary>
		/// <param name="authData"> NZAuthData </param>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest ZATRefreshRequest(NZAuthData authData)
		{
			try
			{
				// Refreshing needs a currently valid authData; an invalid one returns null.
				if (authData == null || !authData.IsValid())
				{
					return null;
				}

				// Sends the player id and current ZAT so the server can identify the session whose
				// token is being refreshed.
				string uri = "auth://v2/zat/refreshToken";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
                body.Add(keyAppSecret, NZCore.instance.configuration.appSecret);
				body.Add(keyAppVer, NZCore.instance.configuration.appVersion);
				body.Add(keySdkVer, NZUnity.sdkVersion);
				body.Add(keyOS, NZSystemInternal.instance.os);
				body.Add(keyMarket, NZCore.instance.configuration.market);
				body.Add(keyDeviceId, NZSystemInternal.instance.deviceId);
				body.Add(keyPlayerId, authData.playerId);
				body.Add(keyZAT, authData.valrinorAccessToken);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Account link request: the signed-in player (its zat) takes an IdP account, given as the IdP's user id and
		/// access token.
		/// </summary>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest ConnectRequest(NZAuthData authData, string idpCode, string userId, string accessToken)
		{
			try
			{
				// Only authData is checked. idpCode, userId and accessToken are not checked, so
				// null arguments become null entries in the body.
				if (authData == null || !authData.IsValid())
				{
					return null;
				}

				string uri = "auth://v2/zat/connect";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyAppSecret, NZCore.instance.configuration.appSecret);
				body.Add(keyPlayerId, authData.playerId);
				body.Add(keyZAT, authData.valrinorAccessToken);
				body.Add(keyIdpCode, idpCode);
				// "userId" is written as a literal because no key constant exists for it.
				body.Add("userId", userId);
				body.Add(keyAccessToken, accessToken);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Coupon use request.
		/// </summary>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest UseCouponRequest(string couponCode)
		{
			try
			{
				// Rejects null and "", but a whitespace-only code passes and is sent.
				if (string.IsNullOrEmpty(couponCode))
				{
					// invalid arguments
					return null;
				}

				string uri = "coupon://v2/coupon/useForApp";

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				// The player id comes from NZCore.instance.localPlayer, not from an authData
				// argument. If localPlayer is null, this access throws, the exception is logged,
				// and null is returned.
				body.Add(keyPlayerId, NZCore.instance.localPlayer.playerId);
				body.Add(keyCouponCode, couponCode);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Infodesk request.
		/// 
		/// Make infodesk request.
		/// </summary>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest InfodeskRequest()
		{
			try
			{
				// Takes no arguments, so it returns null only if reading configuration or system
				// state throws.
				string uri = "infodesk://v2/getAppClient";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyAppVer, NZCore.instance.configuration.appVersion);
				body.Add(keySdkVer, NZUnity.sdkVersion);
				body.Add(keyOS, NZSystemInternal.instance.os);
				body.Add(keyMarket, NZCore.instance.configuration.market);
				body.Add(keyLanguage, NZSystemInternal.instance.languageCode);
				body.Add(keyDeviceId, NZSystemInternal.instance.deviceId);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Resigter whitelist to infodesk.
		/// </summary>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest registerWhitelistRequest(NZAuthData authData, string deviceNickname)
		{
			try
			{
				// Both a valid authData and a non-empty device nickname are required; otherwise
				// null is returned.
				if (authData == null || !authData.IsValid())
				{
					return null;
				}
				if (string.IsNullOrEmpty(deviceNickname))
				{
					return null;
				}

				string uri = "infodesk://v2/registerWhitelist";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyDeviceId, NZSystemInternal.instance.deviceId);
				body.Add(keyDeviceNick, deviceNickname);
				// The signed-in player's id is sent under "modUser", not under "playerId".
				body.Add(keyModUser, authData.playerId);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Report score request.
		/// 
		/// Make report score request.
		/// </summary>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest ReportScoreRequest(NZAuthData authData, string leaderboardId, long score)
		{
			try
			{
				// A valid authData is required; leaderboardId is not checked.
				if (authData == null || !authData.IsValid())
				{
					return null;
				}

				string uri = "leaderboard://v3/leaderboard/reportScore";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, authData.playerId);
				body.Add(keyOS, NZSystemInternal.instance.os);
				body.Add(keyCountry, NZSystemInternal.instance.countryCode);
				body.Add(keyLeaderboardId, leaderboardId);
				// The score is boxed as a long and sent unchanged, with no range check.
				body.Add(keyScore, score);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Player Data Request.
		/// 
		/// Make Player data request.
		/// </summary>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest SetPlayerRequest(NZAuthData authData, Dictionary<string, string> customProperty)
		{
			try
			{
				// Only authData is checked here.
				if (authData == null || !authData.IsValid())
				{
					return null;
				}

				string uri = "leaderboard://v3/leaderboard/setPlayer";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, authData.playerId);
				body.Add(keyOS, NZSystemInternal.instance.os);
				body.Add(keyCountry, NZSystemInternal.instance.countryCode);
				// A null customProperty is added as a null value. SaveCustomPropertiesRequest, by
				// contrast, rejects null.
				body.Add(keyCustomProperty, customProperty);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Get rank request.
		/// 
		/// Make get rank request.
		/// </summary>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest GetRankRequest(string playerId, string leaderboardId)
		{
			try
			{
				// No argument checks; null ids become null entries.
				string uri = "leaderboard://v3/leaderboard/getRank";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyCountry, NZSystemInternal.instance.countryCode);
				// The same player id is sent twice, under "key" and under "playerId".
				body.Add(keyKey, playerId);
				body.Add(keyPlayerId, playerId);
				body.Add(keyLeaderboardId, leaderboardId);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}
			return null;
		}

		/// <summary>
		/// Get ranked scores request.
		/// 
		/// Make get ranked scores request.
		/// </summary>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest GetRankedScoresRequest(string leaderboardId, int beginRanking, int endRanking)
		{
			try
			{
				string uri = "leaderboard://v3/leaderboard/getRankedScores";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyCountry, NZSystemInternal.instance.countryCode);
				// Both ranks are sent as given; nothing checks that beginRanking is at most
				// endRanking or that either is positive.
				body.Add(keyBeginRanking, beginRanking);
				body.Add(keyEndRanking, endRanking);
				body.Add(keyLeaderboardId, leaderboardId);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Log request.
		/// 
		/// Make log request.
		/// </summary>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest LogRequest(string code, string tag1, string tag2, Dictionary<string, object> logBody)
		{
			try
			{
				// code and logBody are not checked, and the player comes from
				// NZCore.instance.localPlayer.
				string uri = "log://v2/writePlayerLogForApp";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, NZCore.instance.localPlayer.playerId);
				body.Add(keyCode, code);
				// A null tag is left out of the body entirely rather than sent as a null value.
				if (tag1 != null)
					body.Add(keyTag1, tag1);
				if (tag2 != null)
					body.Add(keyTag2, tag2);
				// logBody is added even when it is null.
				body.Add(keyLogBody, logBody);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Event log request.
		/// 
		/// Make event log request.
		/// </summary>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest EventLogRequest(string eventId, Dictionary<string, object> eventData)
		{
			try
			{
				string uri = "log://v3/app/writeEventLog";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, NZCore.instance.localPlayer.playerId);
				// eventId is not checked; a null value is sent as null.
				body.Add(keyEventId, eventId);
				// Null eventData leaves the "eventData" field out of the body.
				if (eventData != null)
					body.Add(keyEventData, eventData);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Write ActionLog request.
		/// 
		/// Request for writeActionLog.
		/// </summary>
		/// <param name="logBody"> Log body </param>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest WriteActionLogRequest(Dictionary<string, object> logBody)
		{
			try
			{
				string uri = "log://v3/app/writeActionLog";

				// Copies logBody so the caller's dictionary is not changed by the two additions
				// below. A null logBody makes the copy constructor throw ArgumentNullException. A
				// logBody that already contains "appId" or "playerId" makes Add throw
				// ArgumentException. Both cases are logged and return null.
				var body = new Dictionary<string, object>(logBody);
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, NZCore.instance.localPlayer.playerId);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Write NetworkLog request.
		/// 
		/// Request for writeNetworkLog.
		/// </summary>
		/// <param name="logBody"> Log body </param>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest WriteNetworkLogRequest(Dictionary<string, object> logBody)
		{
			try
			{
				string uri = "log://v3/app/writeNetworkLog";

				// Same copy-then-add rule as WriteActionLogRequest, including the null and
				// duplicate-key outcomes; only the URI differs.
				var body = new Dictionary<string, object>(logBody);
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, NZCore.instance.localPlayer.playerId);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Write RoundLog request.
		/// 
		/// Request for writeRoundLog.
		/// </summary>
		/// <param name="logBody"> Log body </param>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest WriteRoundLogRequest(Dictionary<string, object> logBody)
		{
			try
			{
				string uri = "log://v3/app/writeRoundLog";

				// Same copy-then-add rule as WriteActionLogRequest, posted to the round-log URI.
				var body = new Dictionary<string, object>(logBody);
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, NZCore.instance.localPlayer.playerId);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Write ItemLog request.
		/// 
		/// Request for writeItemLog.
		/// </summary>
		/// <param name="logBody"> Log body </param>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest WriteItemLogRequest(Dictionary<string, object> logBody)
		{
			try
			{
				string uri = "log://v3/app/writeItemLog";

				// Same copy-then-add rule as WriteActionLogRequest, posted to the item-log URI.
				var body = new Dictionary<string, object>(logBody);
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, NZCore.instance.localPlayer.playerId);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Write ResourceLog request.
		/// 
		/// Request for writeResourceLog.
		/// </summary>
		/// <param name="logBody"> Log body </param>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest WriteResourceLogRequest(Dictionary<string, object> logBody)
		{
			try
			{
				string uri = "log://v3/app/writeResourceLog";

				// Same copy-then-add rule as WriteActionLogRequest, posted to the resource-log
				// URI.
				var body = new Dictionary<string, object>(logBody);
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, NZCore.instance.localPlayer.playerId);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Heartbeat request.
		///
		/// Make heartbeat request.
		/// </summary>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest HeartbeatRequest(NZAuthData authData, long sequence, long interval)
		{
			try
			{
				// No heartbeat is built without a valid authData.
				if (authData == null || !authData.IsValid())
				{
					return null;
				}
					
				string uri = "presence://v2/player/heartbeat";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, authData.playerId);
				body.Add(keyOS, NZSystemInternal.instance.os);
				body.Add(keyCountry, NZSystemInternal.instance.countryCode);
				body.Add(keyMarket, NZCore.instance.configuration.market);
				body.Add(keyDeviceId, NZSystemInternal.instance.deviceId);
				// sequence and interval are boxed as longs and sent unchanged under "seq" and
				// "heartbeatIntervals".
				body.Add(keySequence, sequence);
				body.Add(keyHeartbeatInterval, interval);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Local Player Data request.
		///
		/// Make local player data request.
		/// </summary>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest LocalPlayerRequest(NZAuthData authData)
		{
			try
			{
				// There is no null or IsValid check on authData here. A null authData throws at
				// authData.playerId inside the try, and that is logged and returns null.
				string uri = "profile://v2/player/getLocal";
				// Requests five named profile fields for the local player, more than the two that
				// LoadPlayersRequest asks for.
				var fields = new List<string>();
				fields.Add("playerId");
				fields.Add("customProperty");
				fields.Add("pushOption");
				fields.Add("secureProperty");
				fields.Add("agreement");

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, authData.playerId);
				body.Add(keyFields, fields);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Load players request.
		/// 
		/// Make load players request.
		/// </summary>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest LoadPlayersRequest(List<string> playerIds)
		{
			try
			{
				// A null or empty id list gives null, so no request is built with nothing to look
				// up.
				if (playerIds == null || playerIds.Count == 0)
				{
					return null;
				}
					
				string uri = "profile://v2/player/getList";
				var fields = new List<string>();
				fields.Add("playerId");
				fields.Add("customProperty");

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				// The caller's list is stored by reference, so changes made to it before
				// serialization are included.
				body.Add(keyPlayerIds, playerIds);
				body.Add(keyFields, fields);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Load players with Idp Ids request.
		/// </summary>
		public static NZSessionRequest LoadPlayersWithIdpIdsRequest(string idpCode, List<string> idpIds)
		{
			try
			{
				// Both the provider code and a non-empty id list are required.
				if (string.IsNullOrEmpty(idpCode))
				{
					return null;
				}
				if (idpIds == null || idpIds.Count == 0)
				{
					return null;
				}

				string uri = "profile://v2/player/getListWithIdpId";
				var fields = new List<string>();
				fields.Add("playerId");
				fields.Add("customProperty");
				// Adds "idpId" to the requested fields, which the plain player-list request does
				// not ask for.
				fields.Add("idpId");

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyIdpCode, idpCode);
				body.Add(keyIdpIds, idpIds);
				body.Add(keyFields, fields);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Save local player custom properties request.
		/// 
		/// Make save local player customProperties request.
		/// </summary>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest SaveCustomPropertiesRequest(NZAuthData authData, Dictionary<string, object> customProperties)
		{
			try
			{
				if (authData == null || !authData.IsValid())
				{
					return null;
				}
				// A null dictionary is rejected, but an empty one is sent.
				if (customProperties == null)
				{
					return null;
				}

				// Uses the same update URI as SetLanguageCodeRequest; the two differ only in their
				// body field.
				string uri = "profile://v2/player/update";

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, authData.playerId);
				body.Add(keyCustomProperty, customProperties);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Set local player language code request.
		/// 
		/// Make set local player language code request.
		/// </summary>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest SetLanguageCodeRequest(NZAuthData authData, string languageCode)
		{
			try
			{
				if (authData == null || !authData.IsValid())
				{
					// Only authData is checked; a null languageCode is sent as null under "lang".
					return null;
				}

				string uri = "profile://v2/player/update";

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, authData.playerId);
				body.Add(keyLanguageCode, languageCode);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Save Agreement Request.
		/// 
		/// Make save agreement request.
		/// </summary>
		/// <returns> NZSessionReqeust if completed, null otherwise. </returns>
		public static NZSessionRequest SaveAgreementRequest(NZAuthData authData, Dictionary<string, object> agreements)
		{
			try
			{
				if (authData == null || !authData.IsValid())
				{
					return null;
				}
				// A null agreements dictionary is rejected, but an empty one is sent.
				if (agreements == null)
				{
					return null;
				}

				string uri = "profile://v2/player/setAgreement";

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, authData.playerId);
				body.Add(keyAgreement, agreements);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}
			
		/// <summary>
		/// Load promotions.
		/// </summary>
		public static NZSessionRequest LoadPromotionsRequest(bool isHidden)
		{
			try
			{
				string uri = "promotion://v2/getStartingPopupPromotions";
				// isHidden switches to the hidden-promotions URI; the body is the same either way.
				if (isHidden)
				{
					uri = "promotion://v2/getHiddenPromotions";
				}

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, NZCore.instance.localPlayer.playerId);
				body.Add(keyMarket, NZCore.instance.configuration.market);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Load ending promotion.
		/// </summary>
		public static NZSessionRequest LoadEndingPromotionRequest()
		{
			try
			{
				// Same body as LoadPromotionsRequest, aimed at the ending-popup URI.
				string uri = "promotion://v2/getEndingPopupPromotion";
			
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, NZCore.instance.localPlayer.playerId);
				body.Add(keyMarket, NZCore.instance.configuration.market);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Apply.
		/// </summary>
		public static NZSessionRequest ApplyRequest(int sequence)
		{
			try
			{
				string uri = "promotion://v2/applyPromotion";

				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyPlayerId, NZCore.instance.localPlayer.playerId);
				body.Add(keyDeviceId, NZSystemInternal.instance.deviceId);
				// The int sequence goes under the same "seq" key that HeartbeatRequest uses for
				// its long sequence.
				body.Add(keySequence, sequence);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}
		/// <summary>
		/// Load messages.
		/// </summary>
		public static NZSessionRequest LoadMessagesRequest(string messageBoxId, NZMessage.NZMessageState states, long pageKey, int count)
		{
			try
			{
				// A zero or negative page size gives null. pageKey is not checked and is sent as a
				// long.
				if (count <= 0)
				{
					return null;
				}

				string uri = "delivery://v2/message/getMessages";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyReceiverId, NZCore.instance.localPlayer.playerId);
				// A null or empty messageBoxId leaves the field out rather than sending an empty
				// value.
				if (messageBoxId != null && messageBoxId.Length > 0)
				{
					body.Add(keyMessageBoxId, messageBoxId);
				}
				body.Add(keyNextPageKey, pageKey);
				body.Add(keyCount, count);
				// Each state flag is turned into its wire string in a fixed order, unread, read,
				// deleted, expired. For example, Unread|Deleted becomes ["unread","deleted"]. If
				// states sets none of these flags, an empty list is still sent under "states".
				List<string> stateList = new List<string>();
				if ((states & NZMessage.NZMessageState.Unread) != 0)
				{
					stateList.Add("unread");
				}
				if ((states & NZMessage.NZMessageState.Read) != 0)
				{
					stateList.Add("read");
				}
				if ((states & NZMessage.NZMessageState.Deleted) != 0)
				{
					stateList.Add("deleted");
				}
				if ((states & NZMessage.NZMessageState.Expired) != 0)
				{
					stateList.Add("expired");
				}
				body.Add(keyStates, stateList);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}
		/// <summary>
		/// Load unread message count.
		/// </summary>
		public static NZSessionRequest LoadUnreadMessageCountsRequest(string messageBoxId)
		{
			try
			{
				// Only null is rejected; an empty string passes and leaves the box id out of the
				// body.
				if (messageBoxId == null)
				{
					return null;
				}

				string uri = "delivery://v2/message/getUnreadMessageCount";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyReceiverId, NZCore.instance.localPlayer.playerId);
				// The null half of this check cannot fail here, because null was already rejected
				// above; the length test alone decides whether "messageBoxId" is sent.
				if (messageBoxId != null && messageBoxId.Length > 0)
				{
					body.Add(keyMessageBoxId, messageBoxId);
				}

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}
		/// <summary>
		/// Mark as read messages.
		/// </summary>
		public static NZSessionRequest MarkAsReadMessagesRequest(List<NZMessage> messages)
		{
			try
			{
				// A null list gives null. An empty list builds a request with an empty
				// "messageIds" array.
				if (messages == null)
				{
					return null;
				}

				List<string> messageIds = new List<string>();
				// Only each message's id is sent. A null element throws NullReferenceException,
				// which is logged and makes the method return null.
				foreach(NZMessage message in messages)
                {
                    messageIds.Add(message.messageId);
				}
				string uri = "delivery://v2/message/markAsRead";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyReceiverId, NZCore.instance.localPlayer.playerId);
				body.Add(keyMessageIds, messageIds);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}
		/// <summary>
		/// Delete messages.
		/// </summary>
		public static NZSessionRequest DeleteMessagesRequest(List<NZMessage> messages)
        {
			try
			{
				// A null list gives null. An empty list builds a request with an empty
				// "messageIds" array.
				if (messages == null)
				{
					return null;
				}

				List<string> messageIds = new List<string>();
				// Collects ids the same way as MarkAsReadMessagesRequest; a null element fails the
				// whole request in the same way.
				foreach (NZMessage message in messages)
				{
					messageIds.Add(message.messageId);
				}
				string uri = "delivery://v2/message/deleteMessages";
				Dictionary<string, object> body = new Dictionary<string, object>();
				body.Add(keyAppId, NZCore.instance.configuration.appId);
				body.Add(keyReceiverId, NZCore.instance.localPlayer.playerId);
				body.Add(keyMessageIds, messageIds);

				return new NZSessionRequest(uri, body);
			}
			catch (System.Exception e)
			{
				NZDebug.Exception(e);
			}

			return null;
		}
	}
}
