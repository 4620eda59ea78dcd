using System;
using System.Collections.Generic;
using Valrinor.Base;

namespace Valrinor.SDK
{
    /// <summary>
    /// Read-only view over the settings dictionary; each property returns a fixed default when its
    /// key is missing.
    /// </summary>
    [Serializable]
    public sealed class NZConfiguration : NZObject<string, object>
    {
        #region keys
        static readonly string keyAppId = "appId";
        static readonly string keyAppSecret = "appSecret";
        static readonly string keyAppVersion = "appVersion";
        static readonly string keyMarket = "market";
        static readonly string keyDebugLevel = "debugLevel";
        static readonly string keyServerType = "serverType";
        static readonly string keyServerZone = "serverZone";
        static readonly string keyUseGameFramework = "useGameFramework";
        #endregion

        /// Zinny에서 발급한 APP ID 입니다.
        public String appId { get { return this.GetValueOrDefault(keyAppId, (String)null); } }
        /// Zinny에서 발급한 APP Secret 입니다.
        public String appSecret { get { return this.GetValueOrDefault(keyAppSecret, (String)null); } }
        /// 게임의 버전입니다.
        public String appVersion { get { return this.GetValueOrDefault(keyAppVersion, (String)null); } }
        /// 게임이 출시된 마켓을 정의합니다.
        public String market { get { return this.GetValueOrDefault(keyMarket, (String)null); } }
        /// 디버그 수준을 정의합니다.
        public NZDebugLevel debugLevel { get { return this.GetValueOrDefault(keyDebugLevel, NZDebugLevel.Verbose); } }
        /// 서버 종류를 정의합니다.
        public NZServerType serverType { get { return this.GetValueOrDefault(keyServerType, NZServerType.Beta); } }
        /// 서버 지역을 지정합니다.
        internal string serverZone { get { return this.GetValueOrDefault(keyServerZone, "KR"); } }
        /// Valrinor 기본 서버 외에 GameFramework용 서버를 이용할 지 결정합니다.
        public bool useGameFramework { 
            get { 
                return this.GetValueOrDefault(keyUseGameFramework, false);
            }
        }
        /// 어떤 서버를 사용할지 반환합니다.
        internal string openAPIUrl
        {
            // The zone is matched without regard to case; for example "GLOBAL" with Live picks the
            // us-west-1 live endpoint.
            get
            {
                if(serverZone.ToLower() == "kr") {
                    switch(serverType) {
                        case NZServerType.Beta:
                            return "https://beta-openapi-kr.platform.example/service";
                        case NZServerType.Live:
                            return "https://openapi-kr.platform.example/service";
                    }
                } else if(serverZone.ToLower() == "global") {
                    switch(serverType) {
                        case NZServerType.Beta:
                            return "https://beta-openapi-us-west-1.platform.example/service";   
                        case NZServerType.Live:
                            return "https://live-openapi-us-west-1.platform.example/service";
                    }
                }
                // An unknown zone returns an empty string and only logs a warning, so callers must
                // check for it before building requests.
                NZDebug.Warning("getOpenAPIUrl : Unknown ServerZone");
                return "";
            }
        }

        
        internal NZConfiguration() { }
        internal NZConfiguration(Dictionary<string, object> dic) : base(dic) { }

        /// 디버그 수준을 정의합니다.
        public enum NZDebugLevel
        {
            /// 로그를 출력하지 않습니다.
            None = 0,
            /// 상세 정보를 출력합니다.
            Verbose = 1,
            /// 디버깅 용 상세 정보를 출력합니다.
            Debug = 2,
            /// 발생한 오류에 대해서만 출력합니다.
            Error = 3
        }

        /// 서버 종류를 정의합니다.
        public enum NZServerType
        {
            /// 테스트용 서버를 사용합니다.
            Beta = 0,
            /// 실 서버를 사용합니다.
            Live = 1
        }
    }
}
