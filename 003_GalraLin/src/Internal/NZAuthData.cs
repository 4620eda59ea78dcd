/*
 * Holds a player's id, access token and expiry time in milliseconds as entries of the NZObject
 * base, and persists them as JSON through PlayerPrefs for auto-login. Load, Save and Remove all
 * use one key built from the server zone, server type and app id, so each environment and app
 * keeps its own record. Load returns data only when it passes IsValid, and Load and Save do
 * nothing while a custom device key is configured.
 */
using System;
using System.Collections.Generic;
using GalraLin.Common;
using GalraLin.SDK;

namespace GalraLin.Internal
{
	[System.Serializable]
	public sealed class NZAuthData : NZObject<string, object>
	{
		static readonly string keyPlayerId         = "playerId";
		static readonly string keyValrinorAccessToken  = "valrinorAccessToken";
		static readonly string keyExpiryTime       = "expiryTime";

		internal NZAuthData( string playerId, string valrinorAccessToken, long expiryTime )
		{
			this[keyPlayerId]        = playerId;
			this[keyValrinorAccessToken] = valrinorAccessToken;
			this[keyExpiryTime]      = expiryTime;
		}

		internal NZAuthData( string playerId, string valrinorAccessToken, long expiryTime, string nonce, string appId, string appSecret )
		{
			this[keyPlayerId]        = playerId;
			this[keyValrinorAccessToken] = valrinorAccessToken;
			this[keyExpiryTime]      = expiryTime;
		}

		internal NZAuthData( Dictionary<string, object> dic ) : base( dic )
		{
		}

		internal bool IsValid()
		{
			// Validity needs a non-empty id and token and an expiry strictly later than now. With
			// now at 1,000,000 ms, an expiry of 1,000,500 passes while 1,000,000 fails. A missing
			// expiry reads as 0.
			var now = NZDateTime.GetMilliSeconds( System.DateTime.UtcNow );
			if (!string.IsNullOrEmpty(playerId) && 
			    !string.IsNullOrEmpty( valrinorAccessToken ) && 
				expiryTime > now)
			{
				return true;
			}

			return false;
		}

		public string	playerId
		{
			get { return this.GetValueOrDefault<string, string>( keyPlayerId, null ); }
		}

		public string	valrinorAccessToken
		{
			get { return this.GetValueOrDefault<string, string>( keyValrinorAccessToken, null ); }
			set { this[keyValrinorAccessToken] = value; }
		}

		public long		expiryTime
		{
			get { return this.GetValueOrDefault( keyExpiryTime, 0L ); }
			set { this[keyExpiryTime] = value; }
		}

		internal static NZAuthData LoadFromPersistentStorage()
		{
			if (NZEditorSDKConfiguration.instance.useCustomDeviceKey) 
			{
				NZDebug.Warning ( "NZAuthData::LoadFromPersistentStorage - Auto-login is disabled in customDeviceKey mode. Operation will be ignored." );
				return null;
			}

			//	LORRAVIO_AUTHDATA_ZINNYALLIANCE_ALPHA_com.valrinor.sc
			var zone 	= NZCore.instance.configuration.serverZone;
			// Any server type other than Beta or Alpha maps to LIVE.
			var type        = "LIVE";
			if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Beta)
			{
				type = "BETA";
			}
			else if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Alpha)
			{
				type = "ALPHA";
			}

			var id   = NZCore.instance.configuration.appId;

			var key = string.Format( "LORRAVIO_AUTHDATA_{0}_{1}_{2}", zone, type, id );

			// With a null default, a missing file, a missing key or an unreadable record all come
			// back as null.
			var json = PlayerPrefs.GetString( key, null );
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}

			var body 	= NZJson.JsonToObject<Dictionary<string, object>>( json );
			if (body == null)
			{
				return null;
			}

			// Stored data that is expired or lacks an id or token is treated as absent.
			var token = new NZAuthData( body );

			if (token.IsValid())
			{
				return token;
			}

			return null;
		}

		internal static void RemovePersistentStorage()
		{
			//	LORRAVIO_AUTHDATA_ZINNYALLIANCE_ALPHA_com.valrinor.sc
			var zone 	= NZCore.instance.configuration.serverZone;
			var type        = "LIVE";
			if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Beta)
			{
				type = "BETA";
			}
			else if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Alpha)
			{
				type = "ALPHA";
			}

			var id   = NZCore.instance.configuration.appId;

			var key = string.Format( "LORRAVIO_AUTHDATA_{0}_{1}_{2}", zone, type, id );

			// Writing null leaves a null entry, which GetString returns and
			// LoadFromPersistentStorage treats as no data. Unlike Load and Save, this runs even in
			// custom device key mode.
			PlayerPrefs.SetString( key, null );
		}

		internal bool SaveToPersistentStorage()
		{
			if (NZEditorSDKConfiguration.instance.useCustomDeviceKey) 
			{
				NZDebug.Warning ( "NZAuthData::SaveToPersistentStorage - Auto-login is disabled in customDeviceKey mode. Operation will be ignored." );
				return false;
			}	

			//	LORRAVIO_AUTHDATA_ZINNYALLIANCE_ALPHA_com.valrinor.sc
			var zone 	= NZCore.instance.configuration.serverZone;
			var type        = "LIVE";
			if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Beta)
			{
				type = "BETA";
			}
			else if (NZCore.instance.configuration.serverType == NZConfiguration.NZServerType.Alpha)
			{
				type = "ALPHA";
			}

			var id   = NZCore.instance.configuration.appId;

			var key = string.Format( "LORRAVIO_AUTHDATA_{0}_{1}_{2}", zone, type, id );
			var dic = GetDictionary ();
			if (dic == null)
			{
				return false;
			}

			string value = NZJson.ObjectToJson( dic );
			// ObjectToJson returns null when serialization fails.
			if (string.IsNullOrEmpty(value))
			{
				return false;
			}

			// PlayerPrefs.SetString logs and swallows write errors, so true means only that a
			// non-empty JSON string was handed over.
			PlayerPrefs.SetString( key, value );

			return true;
		}
	}
}
