/*
 * Describes one app's SDK settings as a string-keyed dictionary, with typed getters that convert
 * stored strings to NZServerType and NZDebugLevel and back. Settings come from constructor
 * arguments, from the "configuration" object in the platform's shared JSON, or from a ready
 * dictionary. The first two paths derive the infodesk, session and open API addresses from the
 * server zone and server type, and push the debug level into NZDebug.logLevel. Address lookup is a
 * fixed table of two zones, "kr" and "global", by three server types. Override lets later values
 * overwrite any key without recomputing the derived ones.
 */
using System;
using System.Collections.Generic;
using GalraLin.Common;
using GalraLin.Internal;

namespace GalraLin.SDK
{
    [Serializable]
    public sealed class NZConfiguration : NZObject<string, object>
    {
        // server info
        private static readonly string currentServerZone = "global";

        // string keys
        private static readonly string keyAppId = "appId";
        private static readonly string keyAppSecret = "appSecret";
        private static readonly string keyAppVersion = "appVersion";
        private static readonly string keyMarket = "market";
        private static readonly string keyDebugLevel = "debugLevel";
        private static readonly string keyServerType = "serverType";
        private static readonly string keyServerZone = "serverZone";
        private static readonly string keyUseGameFramework = "useGameFramework";
        private static readonly string keyInfodeskUrl = "infodeskUrl";
        private static readonly string keySessionUrl = "sessionUrl";
        private static readonly string keyOpenApiUrl = "openApiUrl";

        // string values
        private static readonly string serverZoneKR = "kr";
        private static readonly string serverZoneGlobal = "global";
        private static readonly string serverTypeAlpha = "alpha";
        private static readonly string serverTypeBeta = "beta";
        private static readonly string serverTypeLive = "live";
        private static readonly string debugLevelVerbose = "verbose";
        private static readonly string debugLevelDebug = "debug";
        private static readonly string debugLevelError = "error";
        private static readonly string debugLevelNone = "none";

        // server addresses
        private static readonly string infodeskUrlKRAlpha = "https://dev.example:11401/v2/app";
        private static readonly string sessionUrlKRAlpha = "ws://dev.example:11411/session";
        private static readonly string openApiUrlKRAlpha = "http://dev.example:11421/service";

        private static readonly string infodeskUrlKRBeta = "https://beta-infodesk-ap-northeast-1.example/v2/app";
        private static readonly string sessionUrlKRBeta = "wss://beta-session-ap-northeast-1.example/session";
        private static readonly string openApiUrlKRBeta = "https://beta-openapi.example/service";

        private static readonly string infodeskUrlKRLive = "https://live-infodesk-ap-northeast-1.example/v2/app";
        private static readonly string sessionUrlKRLive = "wss://live-session-ap-northeast-1.example/session";
        private static readonly string openApiUrlKRLive = "https://openapi.example/service";

        private static readonly string infodeskUrlGlobalAlpha = "https://dev.example:11401/v2/app";
        private static readonly string sessionUrlGlobalAlpha = "ws://dev.example:11411/session";
        private static readonly string openApiUrlGlobalAlpha = "http://dev.example:11421/service";

        private static readonly string infodeskUrlGlobalBeta = "https://beta-infodesk-us-west-1.example/v2/app";
        private static readonly string sessionUrlGlobalBeta = "wss://beta-session-us-west-1.example/session";
        private static readonly string openApiUrlGlobalBeta = "https://beta-openapi-us-west-1.example/service";

        private static readonly string infodeskUrlGlobalLive = "https://live-infodesk-us-west-1.example/v2/app";
        private static readonly string sessionUrlGlobalLive = "wss://live-session-us-west-1.example/session";
        private static readonly string openApiUrlGlobalLive = "https://live-openapi-us-west-1.example/service";

        public string appId
        {
            get
            {
                return this.GetValueOrDefault<string, string>(keyAppId, null);
            }
        }

        public string appSecret
        {
            get
            {
                return this.GetValueOrDefault<string, string>(keyAppSecret, null);
            }
        }

        public string appVersion
        {
            get
            {
                return this.GetValueOrDefault<string, string>(keyAppVersion, null);
            }
        }

        public string market
        {
            get
            {
                // Lowercases only the first character, so a stored "MyMarket" reads as "myMarket".
                // The stored value must be non-empty, since Substring(0, 1) needs at least one
                // character.
                var market = this.GetValueOrDefault<string, string>(keyMarket, null);
                return market.Substring(0, 1).ToLower() + market.Substring(1);
            }
        }

        public NZDebugLevel debugLevel
        {
            get
            {
                // Reads the stored string and maps it ignoring case, and unknown text maps to
                // None. The key must be present, because the mapping calls Equals on the string.
                string debugLevelStr = this.GetValueOrDefault<string, string>(keyDebugLevel, null);
                return GetDebugLevelFromString(debugLevelStr);
            }
        }

        public NZServerType serverType
        {
            get
            {
                // Maps ignoring case. Anything other than live, beta or alpha reads as Live, so
                // Test never comes back from a stored value.
                string serverTypeStr = this.GetValueOrDefault<string, string>(keyServerType, null);
                return GetServerTypeFromString(serverTypeStr);
            }
        }

        public bool useGameFramework
        {
            get
            {
                return this.GetValueOrDefault(keyUseGameFramework, false);
            }
        }

        // generated internally
        internal string serverZone
        {
            get
            {
                // Returned as stored, with no normalization. The address lookups compare it to
                // "kr" and "global" ignoring case.
                return this.GetValueOrDefault<string, string>(keyServerZone, null);
            }
        }

        internal string infodeskUrl
        {
            get
            {
                return this.GetValueOrDefault<string, string>(keyInfodeskUrl, null);
            }
        }

        internal string sessionUrl
        {
            get
            {
                return this.GetValueOrDefault<string, string>(keySessionUrl, null);
            }
        }

        internal string openApiUrl
        {
            get
            {
                return this.GetValueOrDefault<string, string>(keyOpenApiUrl, null);
            }
        }

        /// <summary>
        /// Test has no entry in the address table, so the lookup methods return null for it, and
        /// GetServerTypeString stores it as "live".
        /// </summary>
        public enum NZServerType
        {
            Alpha = 0,
            Beta,
            Live,
            Test
        }

        /// <summary>
        /// Stored in the dictionary as lowercase text ("verbose", "debug", "error", "none") and
        /// converted back through GetDebugLevelFromString.
        /// </summary>
        public enum NZDebugLevel
        {
            Verbose,
            Debug,
            Error,
            None
        }

        /// <summary>
        /// Stores the enum arguments as lowercase strings, so all three construction paths keep the
        /// same dictionary format, then derives the addresses from the zone and type. The last step
        /// reads debugLevel back through the getter, so NZDebug.logLevel gets the round-tripped
        /// value, for example Debug becomes "debug" and then Debug again.
        /// </summary>
        internal NZConfiguration(string serverZone, NZServerType serverType, string appId, string appSecret, string appVersion, string market, NZDebugLevel debugLevel)
        {
            this[keyAppId] = appId;
            this[keyAppSecret] = appSecret;
            this[keyAppVersion] = appVersion;
            this[keyMarket] = market;
            this[keyDebugLevel] = GetDebugLevelString(debugLevel);
            this[keyServerZone] = serverZone;
            this[keyServerType] = GetServerTypeString(serverType);
            // serverZone must be non-null here, since each lookup calls Equals on it. An unknown
            // zone yields null addresses.
            this[keyInfodeskUrl] = InfodeskUrl(serverZone, serverType);
            this[keySessionUrl] = SessionUrl(serverZone, serverType);
            this[keyOpenApiUrl] = OpenApiUrl(serverZone, serverType);
            NZDebug.logLevel = this.debugLevel;
        }

        /// <summary>
        /// Loads settings from the "configuration" object of NZPlatform.SharedData, logging the raw
        /// JSON at verbose level first.
        /// </summary>
        internal NZConfiguration()
        {
            try
            {
                string buf = "";
                buf = NZPlatform.SharedData;
                NZDebug.Verbose(buf);
                Dictionary<string, object> dic = NZJson.JsonToObject<Dictionary<string, object>>(buf);
                // The dictionary must be replaced before the address lines, because serverZone and
                // serverType are read from it. The address keys are overwritten even if the JSON
                // already held them.
                this._dictionary = (Dictionary<string, object>)dic["configuration"];

                this[keyInfodeskUrl] = InfodeskUrl(serverZone, serverType);
                this[keySessionUrl] = SessionUrl(serverZone, serverType);
                this[keyOpenApiUrl] = OpenApiUrl(serverZone, serverType);
                // Unlike the other constructor, this parses the level by enum member name with
                // Enum.Parse instead of GetDebugLevelFromString. Enum.Parse compares
                // case-sensitively here, so the stored text must match a member name such as
                // "Verbose".
                NZDebug.logLevel = (NZDebugLevel)Enum.Parse(typeof(NZDebugLevel), (string)this[keyDebugLevel]);
            }
            catch (Exception e)
            {
                // Any exception is logged and the remaining steps are skipped. The object keeps
                // whatever was assigned before the failure, and the log level may stay unchanged.
                NZDebug.Exception(e);
            }

        }

        /// <summary>
        /// Wraps an existing dictionary as it is. No addresses are derived and NZDebug.logLevel is
        /// not touched.
        /// </summary>
        internal NZConfiguration(Dictionary<string, object> dic)
            : base(dic)
        {

        }


        /// <summary>
        /// Picks the infodesk address by zone first, then by type. Zone matching ignores case, so
        /// "KR" and "kr" give the same result, and any other zone, or Test, falls through to null.
        /// </summary>
        string InfodeskUrl(string serverZone, NZServerType serverType)
        {
            if (serverZone.Equals(serverZoneKR, StringComparison.OrdinalIgnoreCase))
            {
                if (serverType == NZServerType.Live)
                {
                    return infodeskUrlKRLive;
                }
                else if (serverType == NZServerType.Beta)
                {
                    return infodeskUrlKRBeta;
                }
                else if (serverType == NZServerType.Alpha)
                {
                    return infodeskUrlKRAlpha;
                }
            }
            else if (serverZone.Equals(serverZoneGlobal, StringComparison.OrdinalIgnoreCase))
            {
                if (serverType == NZServerType.Live)
                {
                    return infodeskUrlGlobalLive;
                }
                else if (serverType == NZServerType.Beta)
                {
                    return infodeskUrlGlobalBeta;
                }
                else if (serverType == NZServerType.Alpha)
                {
                    return infodeskUrlGlobalAlpha;
                }
            }
            return null;
        }

        /// <summary>
        /// Same zone-then-type lookup as InfodeskUrl, applied to the session addresses.
        /// </summary>
        string SessionUrl(string serverZone, NZServerType serverType)
        {
            if (serverZone.Equals(serverZoneKR, StringComparison.OrdinalIgnoreCase))
            {
                if (serverType == NZServerType.Live)
                {
                    return sessionUrlKRLive;
                }
                else if (serverType == NZServerType.Beta)
                {
                    return sessionUrlKRBeta;
                }
                else if (serverType == NZServerType.Alpha)
                {
                    return sessionUrlKRAlpha;
                }
            }
            else if (serverZone.Equals(serverZoneGlobal, StringComparison.OrdinalIgnoreCase))
            {
                if (serverType == NZServerType.Live)
                {
                    return sessionUrlGlobalLive;
                }
                else if (serverType == NZServerType.Beta)
                {
                    return sessionUrlGlobalBeta;
                }
                else if (serverType == NZServerType.Alpha)
                {
                    return sessionUrlGlobalAlpha;
                }
            }
            return null;
        }

        /// <summary>
        /// Same lookup again for the open API addresses. The three lookup methods must be changed
        /// together to keep the table consistent.
        /// </summary>
        string OpenApiUrl(string serverZone, NZServerType serverType)
        {
            if (serverZone.Equals(serverZoneKR, StringComparison.OrdinalIgnoreCase))
            {
                if (serverType == NZServerType.Live)
                {
                    return openApiUrlKRLive;
                }
                else if (serverType == NZServerType.Beta)
                {
                    return openApiUrlKRBeta;
                }
                else if (serverType == NZServerType.Alpha)
                {
                    return openApiUrlKRAlpha;
                }
            }
            else if (serverZone.Equals(serverZoneGlobal, StringComparison.OrdinalIgnoreCase))
            {
                if (serverType == NZServerType.Live)
                {
                    return openApiUrlGlobalLive;
                }
                else if (serverType == NZServerType.Beta)
                {
                    return openApiUrlGlobalBeta;
                }
                else if (serverType == NZServerType.Alpha)
                {
                    return openApiUrlGlobalAlpha;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a JSON-like object by hand through the typed getters, so the output is
        /// normalized. A stored serverType of "BETA" prints as "beta", and market shows its first
        /// letter lowercased. Because it relies on those getters, their requirements for present,
        /// non-empty values apply here too.
        /// </summary>
        public override string ToString()
        {
            return "{" + string.Format("\"serverZone\":\"{0}\",\"serverType\":\"{1}\",\"appId\":\"{2}\",\"appSecret\":\"{3}\",\"appVersion\":\"{4}\",\"market\":\"{5}\",\"debugLevel\":\"{6}\"",
                serverZone, GetServerTypeString(serverType), appId, appSecret, appVersion, market, GetDebugLevelString(debugLevel)) + "}";
        }

        /// <summary>
        /// Copies every pair onto this object, replacing keys that already exist and adding new
        /// ones. Derived addresses and NZDebug.logLevel are not recomputed, so overriding
        /// serverZone or serverType leaves the old addresses in place unless the address keys are
        /// overridden too.
        /// </summary>
        internal void Override(Dictionary<string, object> config)
        {
            foreach (var pair in config)
            {
                this[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// Inverse of GetServerTypeFromString for Live, Beta and Alpha. Any other value, including
        /// Test, is written as "live".
        /// </summary>
        private static string GetServerTypeString(NZServerType serverType)
        {
            if (serverType == NZServerType.Live)
            {
                return serverTypeLive;
            }
            else if (serverType == NZServerType.Beta)
            {
                return serverTypeBeta;
            }
            else if (serverType == NZServerType.Alpha)
            {
                return serverTypeAlpha;
            }
            else
            {
                return serverTypeLive;
            }
        }

        /// <summary>
        /// Compares ignoring case, so "Beta" and "BETA" both give Beta. The argument must not be
        /// null, because Equals is called on it.
        /// </summary>
        private static NZServerType GetServerTypeFromString(string serverTypeStr)
        {
            if (serverTypeStr.Equals(serverTypeLive, StringComparison.OrdinalIgnoreCase))
            {
                return NZServerType.Live;
            }
            else if (serverTypeStr.Equals(serverTypeBeta, StringComparison.OrdinalIgnoreCase))
            {
                return NZServerType.Beta;
            }
            else if (serverTypeStr.Equals(serverTypeAlpha, StringComparison.OrdinalIgnoreCase))
            {
                return NZServerType.Alpha;
            }
            else
            {
                return NZServerType.Live;
            }
        }

        /// <summary>
        /// Maps each debug level to its lowercase name for storage in the dictionary.
        /// </summary>
        private static string GetDebugLevelString(NZDebugLevel debugLevel)
        {
            if (debugLevel == NZDebugLevel.Verbose)
            {
                return debugLevelVerbose;
            }
            else if (debugLevel == NZDebugLevel.Debug)
            {
                return debugLevelDebug;
            }
            else if (debugLevel == NZDebugLevel.Error)
            {
                return debugLevelError;
            }
            else if (debugLevel == NZDebugLevel.None)
            {
                return debugLevelNone;
            }
            else
            {
                return serverTypeLive;
            }
        }

        /// <summary>
        /// Case-insensitive inverse of GetDebugLevelString. Unrecognized text, such as "info", maps
        /// to None, the same as the explicit "none" case.
        /// </summary>
        private static NZDebugLevel GetDebugLevelFromString(string debugLevelStr)
        {
            if (debugLevelStr.Equals(debugLevelVerbose, StringComparison.OrdinalIgnoreCase))
            {
                return NZDebugLevel.Verbose;
            }
            else if (debugLevelStr.Equals(debugLevelDebug, StringComparison.OrdinalIgnoreCase))
            {
                return NZDebugLevel.Debug;
            }
            else if (debugLevelStr.Equals(debugLevelError, StringComparison.OrdinalIgnoreCase))
            {
                return NZDebugLevel.Error;
            }
            else if (debugLevelStr.Equals(debugLevelNone, StringComparison.OrdinalIgnoreCase))
            {
                return NZDebugLevel.None;
            }
            else
            {
                return NZDebugLevel.None;
            }
        }

    }
}
