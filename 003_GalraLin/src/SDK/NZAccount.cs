using System;
using System.Text;
using System.Collections.Generic;

using GalraLin.Common;
using GalraLin.Internal;

namespace GalraLin.SDK
{
#if ZN_CODE_GEN_PUBLIC
	/// <summary>
	/// 소셜 플랫폼에 대한 인증 정보.
	/// </summary>
#endif
	[System.Serializable]
	public sealed class NZAccount : NZObject<string, object>
	{
#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// IDP Code.
		/// </summary>
#endif
		public sealed class NZIdpCode
		{
#if ZN_CODE_GEN_PUBLIC
			/// <summary>
			/// IDP Code for device.
			/// </summary>
#endif
			public static readonly string Device = "zd3";
#if ZN_CODE_GEN_PUBLIC
			/// <summary>
			/// IDP Code for FacebookIdp.
			/// </summary>
#endif
			public static readonly string Facebook = "facebook";
#if ZN_CODE_GEN_PUBLIC
			/// <summary>
			/// IDP Code for AppleGameCenterIdp.
			/// </summary>
#endif
			public static readonly string AppleGameCenter = "agc";
#if ZN_CODE_GEN_PUBLIC
			/// <summary>
			/// IDP Code for GSP.
			/// </summary>
#endif
			public static readonly string GSP = "s";
#if ZN_CODE_GEN_PUBLIC
			/// <summary>
			/// IDP Code for SteamIdp.
			/// </summary>
#endif
			public static readonly string Steam = "steam";
#if ZN_CODE_GEN_PUBLIC
			/// <summary>
			/// IDP Code for OculusIdp.
			/// </summary>
#endif
			public static readonly string Oculus = "oculus";
		}

		internal NZAccount()
		{
		}

        public NZAccount(Dictionary<string, object> dic) : base(dic)
        {
        }

		private static readonly string keyIdpCode = "idpCode";
		private static readonly string keyUserId = "userId";
		private static readonly string keyAccessToken = "accessToken";

		// apple game center only
		private static readonly string keyPublicKeyUrl = "publicKeyUrl";
		private static readonly string keySignature = "signature";
		private static readonly string keySalt = "salt";
		private static readonly string keyTimestamp = "timestamp";

		// gsp only
		private static readonly string keyGspAppId = "gspAppId";
		private static readonly string keyGspAppSecret = "gspAppSecret";

		//Oculus Social Login Info
		private static readonly string keyNonce = "nonce";
		private static readonly string keyOculusAppId = "oculusAppId";
		private static readonly string keyOculusAppSecret = "oculusAppSecret";

		internal bool IsValid()
		{
			if (!String.IsNullOrEmpty(this.idpCode) &&
				!String.IsNullOrEmpty(this.userId) &&
				!String.IsNullOrEmpty(this.accessToken))
			{
				// apple gamecenter의 경우 추가 검
				if (this.idpCode.Equals(NZIdpCode.AppleGameCenter))
				{
					if (!String.IsNullOrEmpty(this.publicKeyUrl) && !String.IsNullOrEmpty(this.signature) && !String.IsNullOrEmpty(this.salt))
					{
						return true;
					}
				}
				else if (this.idpCode.Equals(NZIdpCode.GSP))
				{
					if (!String.IsNullOrEmpty(this.gspAppId) && !String.IsNullOrEmpty(this.gspAppSecret))
					{
						return true;
					}
				}
				else
				{
					return true;
				}
			}

			return false;
		}

#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// IDP code.
		/// </summary>
#endif
		public string idpCode
		{
			get { return (this as NZObject<string, object>).GetValueOrDefault<string, string>(keyIdpCode, null); }
		}

#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// Identifier for whom is authorized.
		/// </summary>
		/// <seealso cref="NZAccount.idpCode"/>
#endif
		public string userId
		{
			get { return (this as NZObject<string, object>).GetValueOrDefault<string, string>(keyUserId, null); }
			set { this[keyUserId] = value; }
		}

		public string accessToken
		{
			get { return (this as NZObject<string, object>).GetValueOrDefault<string, string>(keyAccessToken, null); }
		}

		public string publicKeyUrl
		{
			get { return (this as NZObject<string, object>).GetValueOrDefault<string, string>(keyPublicKeyUrl, null); }
		}

		public string signature
		{
			get { return (this as NZObject<string, object>).GetValueOrDefault<string, string>(keySignature, null); }
		}

		public string salt
		{
			get { return (this as NZObject<string, object>).GetValueOrDefault<string, string>(keySalt, null); }
		}

		public string gspAppId
		{
			get { return (this as NZObject<string, object>).GetValueOrDefault<string, string>(keyGspAppId, null); }
		}

		public string gspAppSecret
		{
			get { return (this as NZObject<string, object>).GetValueOrDefault<string, string>(keyGspAppSecret, null); }
		}

		public string nonce
		{
			get { return (this as NZObject<string, object>).GetValueOrDefault<string, string>(keyNonce, null); }
			set { this[keyNonce] = value; }
		}
		
		public string oculusAppId
		{
			get { return (this as NZObject<string, object>).GetValueOrDefault<string, string>(keyOculusAppId, null); }
			set { this[keyOculusAppId] = value; }
		}

		public string oculusAppSecret
		{
			get { return (this as NZObject<string, object>).GetValueOrDefault<string, string>(keyOculusAppSecret, null); }
			set { this[keyOculusAppSecret] = value; }
		}

		public ulong timestamp
		{
			get
			{
				try
				{

					return Convert.ToUInt64(this[keyTimestamp]);
				}
				catch (Exception e)
				{
					NZDebug.Exception(e);
					return 0;
				}
			}
		}

		public override string ToString()
		{
			if (this.idpCode.Equals(NZIdpCode.AppleGameCenter))
			{
				return "{" + String.Format(
					"\"idpCode\":\"{0}\",\"userId\":\"{1}\",\"publicKeyUrl\":\"{2}\",\"signature\":\"{3}\",\"salt\":\"{4}\",\"timestamp\":{5}",
					this.idpCode,
					this.userId,
					this.publicKeyUrl,
					this.signature,
					this.salt,
					this.timestamp
				) + "}";
			}
			else if (this.idpCode.Equals(NZIdpCode.GSP))
			{
				return "{" + String.Format(
					"\"idpCode\":\"{0}\",\"userId\":\"{1}\",\"accessToken\":\"{2}\",\"gspAppId\":\"{3}\",\"gspAppSecret\":\"{4}\"",
					this.idpCode,
					this.userId,
					this.accessToken,
					this.gspAppId,
					this.gspAppSecret
				) + "}";
			}
			else
			{
				return "{" + String.Format(
					"\"idpCode\":\"{0}\",\"userId\":\"{1}\",\"accessToken\":\"{2}\"",
					this.idpCode,
					this.userId,
					this.accessToken
				) + "}";
			}
		}

#region Persistent Storage

		internal static NZAccount LoadFromPersistentStorage()
		{
			NZAccount account = new NZAccount(null);
			NZDebug.Verbose(account.GetType().Name);

			if (NZEditorSDKConfiguration.instance.useCustomDeviceKey)
			{
				NZDebug.Warning("NZAccount::LoadFromPersistentStorage - Auto-login is disabled in customDeviceKey mode. Operation will be ignored.");
				return null;
			}

			// LoadFromPersistentStorage V2
			string serverZone = NZCore.instance.configuration.serverZone;
			string serverType = "LIVE";
			if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Beta)
			{
				serverType = "BETA";
			}
			else if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Alpha)
			{
				serverType = "ALPHA";
			}
			string appId = NZCore.instance.configuration.appId;
			string key = "LORRAVIO_ACCOUNT_V2_" + serverZone + "_" + serverType + "_" + appId;
			//====================

			string accountJsonString = PlayerPrefs.GetString(key, null);
			if (String.IsNullOrEmpty(accountJsonString))
			{
				return null;
			}

			Dictionary<string, object> dic = NZJson.JsonToObject<Dictionary<string, object>>(accountJsonString);
			if (dic == null)
			{
				return null;
			}

			NZAccount storedAccount = new NZAccount(dic);
			if (storedAccount.IsValid())
			{
				return storedAccount;
			}

			return null;
		}

		internal static void RemovePersistentStorage()
		{
			// Remove PersistentStorage IDP V2
			string serverZone = NZCore.instance.configuration.serverZone;
			string serverType = "LIVE";
			if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Beta)
			{
				serverType = "BETA";
			}
			else if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Alpha)
			{
				serverType = "ALPHA";
			}
			string appId = NZCore.instance.configuration.appId;
			string key = "LORRAVIO_ACCOUNT_V2_" + serverZone + "_" + serverType + "_" + appId;
			//====================

			PlayerPrefs.SetString(key, null);
}

		internal bool SaveToPersistentStorage()
		{
			if (NZEditorSDKConfiguration.instance.useCustomDeviceKey)
			{
				NZDebug.Warning("NZAccount::SaveToPersistentStorage - Auto-login is disabled in customDeviceKey mode. Operation will be ignored.");
				return false;
			}

			// Save PersistentStorage IDP v2
			string serverZone = NZCore.instance.configuration.serverZone;
			string serverType = "LIVE";
			if(NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Beta)
			{
				serverType = "BETA";
			}
			else if(NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Alpha)
			{
				serverType = "ALPHA";
			}
			string appId = NZCore.instance.configuration.appId;
			string key = "LORRAVIO_ACCOUNT_V2_" + serverZone + "_" + serverType + "_" + appId;
			//========================

			Dictionary<string, object> jsonDictionary = GetDictionary();
			if (jsonDictionary == null)
			{
				return false;
			}

			string str = NZJson.ObjectToJson(jsonDictionary);
			if (String.IsNullOrEmpty(str))
			{
				return false;
			}

			PlayerPrefs.SetString(key, str);

			return true;
		}


#endregion

		internal static NZAccount CreateDeviceAccount(string userId, string accessToken)
		{
			if (String.IsNullOrEmpty(userId))
			{
				return null;
			}

			if (String.IsNullOrEmpty(accessToken))
			{
				return null;
			}

			NZAccount account = new NZAccount();
			account[keyIdpCode] = NZIdpCode.Device;
			account[keyUserId] = userId;
			account[keyAccessToken] = accessToken;

			return account;
		}

		internal static NZAccount CreateOculusAccount(string userId, string accessToken, string nonce, string appId, string appSecret)
		{
			if (String.IsNullOrEmpty(userId))
			{
				return null;
			}

			if (String.IsNullOrEmpty(accessToken))
			{
				return null;
			}

			NZAccount account = new NZAccount();
			account[keyIdpCode] = NZIdpCode.Oculus;
			account[keyUserId] = userId;
			account[keyAccessToken] = accessToken;
			account[keyNonce] = nonce;
			account[keyOculusAppId] = appId;
			account[keyOculusAppSecret] = appSecret;
			return account;
		}

#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// 페이스북 아이템포턴스를 사용하여 <see cref="NZAccount" />를 생성한다.
		/// </summary>
		/// <param name="userId">페이스북에서 발급된 userID</param>
		/// <param name="accessToken">페이스북에서 발급된 accessToken</param>
		/// <returns><see cref="NZAccount"/>.</returns>
		/// <seealso cref="NZAuth.Authorize"/>
#endif
		public static NZAccount CreateFacebookAccount(string userId, string accessToken)
		{
			if (String.IsNullOrEmpty(userId))
			{
				return null;
			}

			if (String.IsNullOrEmpty(accessToken))
			{
				return null;
			}

			NZAccount account = new NZAccount();
			account[keyIdpCode] = NZIdpCode.Facebook;
			account[keyUserId] = userId;
			account[keyAccessToken] = accessToken;

			return account;
		}

#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// Apple Game Center를 사용하여 <see cref="NZAccount" />를 생성한다.
		/// </summary>
		/// <param name="userId">Apple Game Center로 인증하고 발급된 userId.</param>
		/// <param name="publicKeyUrl">Apple Game Center로 인증하고 발급된 publicKeyUrl.</param>
		/// <param name="signature">Apple Game Center로 인증하고 발급된 signature.</param>
		/// <param name="salt">Apple Game Center로 인증하고 발급된 salt.</param>
		/// <param name="timestamp">Apple Game Center로 인증하고 발급된 timestamp.</param>
		/// <returns><see cref="NZAccount"/>.</returns>
		/// <seealso cref="NZAuth.Authorize"/>
#endif
		public static NZAccount CreateAppleGameCenterAccount(
			string userId,
			string publicKeyUrl,
			string signature,
			string salt,
			ulong timestamp
		)
		{
			if (String.IsNullOrEmpty(userId))
			{
				return null;
			}

			if (String.IsNullOrEmpty(publicKeyUrl))
			{
				return null;
			}

			if (String.IsNullOrEmpty(signature))
			{
				return null;
			}

			if (String.IsNullOrEmpty(salt))
			{
				return null;
			}

			string accessToken = publicKeyUrl + "^" + signature + "^" + salt + "^" + timestamp.ToString();

			NZAccount account = new NZAccount();
			account[keyIdpCode] = NZIdpCode.AppleGameCenter;
			account[keyUserId] = userId;
			account[keyAccessToken] = accessToken;
			account[keyPublicKeyUrl] = publicKeyUrl;
			account[keySignature] = signature;
			account[keySalt] = salt;
			account[keyTimestamp] = timestamp;

			return account;
		}

#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// GSP 플랫폼에 대한 인증을 하기 위해 <see cref="NZAccount" />를 생성한다.
		/// </summary>
		/// <param name="userId">GSP 플랫폼에서 발급된 userID</param>
		/// <param name="accessToken">GSP 플랫폼에서 발급된 accessToken</param>
		/// <param name="gspAppId">GSP 플랫폼에 등록된 개임의 appId</param>
		/// <param name="gspAppSecret">GSP 플랫폼에 등록된 개임의 secret</param>
		/// <returns><see cref="NZAccount"/>.</returns>
		/// <seealso cref="NZAuth.Authorize"/>
#endif
		public static NZAccount CreateGSPAccount(string userId, string accessToken, string gspAppId, string gspAppSecret)
		{
			if (String.IsNullOrEmpty(userId))
			{
				return null;
			}

			if (String.IsNullOrEmpty(accessToken))
			{
				return null;
			}

			if (String.IsNullOrEmpty(gspAppId))
			{
				return null;
			}

			if (String.IsNullOrEmpty(gspAppSecret))
			{
				return null;
			}

			NZAccount account = new NZAccount();
			account[keyIdpCode] = NZIdpCode.GSP;
			account[keyUserId] = userId;
			account[keyAccessToken] = accessToken;
			account[keyGspAppId] = gspAppId;
			account[keyGspAppSecret] = gspAppSecret;

			return account;
		}

#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// Steam을 사용하여 <see cref="NZAccount" />를 생성한다.
		/// </summary>
		/// <param name="userId">Steam에 인증 후 발급된 userID</param>
		/// <param name="accessToken">Steam에 인증 후 발급된 userTicket</param>
		/// <returns><see cref="NZAccount"/>.</returns>
		/// <seealso cref="NZAuth.Authorize"/>
#endif
		public static NZAccount CreateSteamAccount(string userId, string accessToken)
		{
			if (String.IsNullOrEmpty(userId))
			{
				return null;
			}

			if (String.IsNullOrEmpty(accessToken))
			{
				return null;
			}

			NZAccount account = new NZAccount();
			account[keyIdpCode] = NZIdpCode.Steam;
			account[keyUserId] = userId;
			account[keyAccessToken] = accessToken;

			return account;
		}
	}
}
