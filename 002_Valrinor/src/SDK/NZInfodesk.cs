/*
 * Models the infodesk state sent by the server as a key-value object with typed accessors, plus
 * nested notice and app-option objects parsed when it is built from a dictionary. currentInfodesk
 * sends a request and, on success, wraps contents["infodesk"] in a new NZInfodesk, whose
 * constructor fills notices and appOption through BuildSubitems. RegisterWhitelist sends the
 * device nickname to the server and has an asynchronous overload that runs the synchronous one.
 * Accessors fall back to fixed defaults when a key is missing.
 */
using System;
using System.Collections.Generic;

using Valrinor.Base;
using Valrinor.SDK.Internal;
using Valrinor.Internal;

namespace Valrinor.SDK
{
    [Serializable]
    public sealed class NZInfodesk : NZObject<string, object>
    {
        #region keys
        static readonly string keyAppUpdateStatus = "appVerStatus";
        static readonly string keyAppLatestVersion = "verRecent";
        static readonly string keyAppServiceStatus = "svcStatus";
        static readonly string keyMarketUrl = "marketUrl";
        static readonly string keyNotices = "notices";
        static readonly string keyAppOption = "appOption";
        #endregion

        /// 앱 업데이트 정보를 반환합니다.
        public NZInfodeskAppUpdateStatus appUpdateStatus { 
            get {
                // A missing key falls back to String.Empty and, like any unrecognised string,
                // reaches the default branch, so the result is never None. For example,
                // "updateRequired" yields UpdateRequired, while "maintenance" yields Latest.
                var status = this.GetValueOrDefault(keyAppUpdateStatus, String.Empty);
                switch (status)
                {
                    case "noNeedToUpdate":
                        return NZInfodeskAppUpdateStatus.Latest;
                    case "updateRecommended":
                        return NZInfodeskAppUpdateStatus.UpdateRecommended;
                    case "updateRequired":
                        return NZInfodeskAppUpdateStatus.UpdateRequired;
                    default:
                        return NZInfodeskAppUpdateStatus.Latest;
                }
            }
        }

        /// 앱의 서비스 정보를 반환합니다.
        public NZInfodeskAppServiceStatus appServiceStatus {
            get {
                // Defaults to Open when the key is absent.
                return this.GetValueOrDefault(keyAppServiceStatus, NZInfodeskAppServiceStatus.Open);
            }
        }

        /// 앱의 최신 버전을 반환합니다.
        public String appLatestVersion {
            get {
                // Defaults to "0.0.0" when no version is present.
                return this.GetValueOrDefault(keyAppLatestVersion, "0.0.0");
            }
        }

        /// 마켓 URL을 반환합니다.
        public String marketUrl {
            get {
                return this.GetValueOrDefault(keyMarketUrl, (String)null);
            }
        }

        /// 인포메이션 정보 리스트를 반환합니다.
        public List<NZInfodeskNotice> notices { get; internal set; }

        /// 앱 상세 옵션 리스트를 반환합니다.
        public NZInfodeskAppOption appOption { get; internal set; }

        #region Initializer
        /// <summary>
        /// The parameterless constructor skips BuildSubitems, so notices and appOption stay null on
        /// objects built this way.
        /// </summary>
        internal NZInfodesk(): base() { }
        internal NZInfodesk(Dictionary<string, object> dic) : base(dic) {
            BuildSubitems();
        }

        /// Valrinor 서버에서 수신한 인포메이션 정보를 파싱해 매핑합니다.
        void BuildSubitems()
        {
            // A missing appOption key falls back to an empty dictionary, so after this step
            // appOption is never null.
            appOption = new NZInfodeskAppOption(this.GetValueOrDefault(keyAppOption, new Dictionary<string, object>()));
            notices = new List<NZInfodeskNotice>();
            System.Collections.Generic.IEnumerable<object> iterableNotices = null;
            // The notices value may arrive as a typed Dictionary<string, object>[] or as an
            // object[], and both are enumerated the same way. Any other shape makes the as-cast
            // yield null, which the ?? below turns into an empty list.
            if(this.GetValueOrDefault(keyNotices, (object)null) is Dictionary<string, object>[])
            {
                iterableNotices = this.GetValueOrDefault(keyNotices, new Dictionary<string, object>[0]) as Dictionary<string, object>[];
            }
            else
            {
                iterableNotices = this.GetValueOrDefault(keyNotices, new object[0]) as object[];
            }
            foreach (var noticeObject in iterableNotices ?? new object[0])
            {
                // Each element must be a Dictionary<string, object>; any other element type throws
                // InvalidCastException out of the constructor.
                notices.Add(new NZInfodeskNotice((Dictionary<string, object>)noticeObject));
            }
        }
        #endregion

        #region API
        /// 인포데스크의 가장 최근 상태를 반환합니다.
        public static NZInfodesk currentInfodesk {
            get {
                // Each read sends a new request and builds a new object. Any code other than
                // Success makes the parser return null, and the getter then returns a null
                // infodesk.
                var infodeskDictionary = InterfaceBroker.Request<Dictionary<string, object>>("Valrinor://Infodesk.getCurrentInfodesk",
                    () => null,
                    (code, description, contents) =>
                    {
                        if (code == NZResult.NZResultCode.Success)
                        {
                            return (Dictionary<string, object>)contents["infodesk"];
                        }
                        else
                        {
                            return null;
                        }
                    }).Acquire(false).content;

                if (infodeskDictionary == null)
                {
                    return null;
                }

                return new NZInfodesk(infodeskDictionary);
            }
        }

        public static NZResult RegisterWhitelist(String deviceNickname)
        {
            using (new Logger())
            {
                // Sends deviceNickname as the only parameter and passes null where other requests
                // supply a parser.
                return InterfaceBroker.Request("Valrinor://Infodesk.registerWhitelist",
                    () => new Dictionary<string, object>()
                    {
                        { "deviceNickname", deviceNickname }
                    },
                    null).Acquire(false);
            }
        }

        /// 현재 기기를 화이트리스트에 비동기로 등록하고 결과를 callback으로 전달합니다.
        public static void RegisterWhitelist(String deviceNickname, Action<NZResult> callback)
        {
            Async.RunAsync(() => RegisterWhitelist(deviceNickname), callback);
        }
        #endregion

        /// <summary>
        /// Each notice wraps one element of the notices array and is created in BuildSubitems
        /// through the internal constructor.
        /// </summary>
        [Serializable]
        public sealed class NZInfodeskNotice : NZObject<string, object>
        {
            #region keys
            static readonly string keyNoticeId = "noticeId";
            static readonly string keyMessage = "msg";
            static readonly string keyLink = "link";
            static readonly string keyDisplayRule = "displayRule";
            static readonly string keyActionOnClose = "actionOnClose";
            #endregion

            /// 노티스의 고유한 ID를 반환합니다.
            public String noticeId
            {
                get
                {
                    return this.GetValueOrDefault(keyNoticeId, (String)null);
                }
            }

            /// 노티스의 메시지 내용을 반환합니다.
            public String message
            {
                get
                {
                    return this.GetValueOrDefault(keyMessage, (String)null);
                }
            }

            /// 노티스 하단의 버튼 이벤트로 연결된 링크를 반환합니다.
            public String link
            {
                get
                {
                    return this.GetValueOrDefault(keyLink, (String)null);
                }
            }

            /// 노티스 종료 시 수행할 작업을 반환합니다.
            public NZActionOnClose actionOnClose
            {
                get
                {
                    // A missing actionOnClose defaults to None, and a missing displayRule (below)
                    // defaults to Always.
                    return this.GetValueOrDefault(keyActionOnClose, NZActionOnClose.None);
                }
            }

            /// 노티스를 재표시할 룰을 반환합니다.
            public NZDisplayRule displayRule
            {
                get
                {
                    return this.GetValueOrDefault(keyDisplayRule, NZDisplayRule.Always);
                }
            }

            public enum NZActionOnClose
            {
                None = 0,
                Terminate = 1
            }

            public enum NZDisplayRule
            {
                None = 0,
                Once = 1,
                Daily = 2,
                Always = 3
            }

            internal NZInfodeskNotice(Dictionary<string, object> dic): base(dic) {}
        }

        [Serializable]
        public sealed class NZInfodeskAppOption : NZObject<string, object>
        {
            #region keys
            static readonly string keyAgreementUrl = "termsOfServiceUrl";
            static readonly string keyAgreementVersion = "termsOfServiceVersion";
            #endregion

            /// <summary>
            /// Reads any key from the option dictionary and returns null when it is absent, so
            /// callers supply the key names themselves.
            /// </summary>
            public String Get(string key)
            {
                return this.GetValueOrDefault(key, (string)null);
            }
            internal NZInfodeskAppOption(Dictionary<string, object> dic): base(dic) {}
        }

        public enum NZInfodeskAppServiceStatus
        {
            None = 0,
            Ready = 1,
            Open = 2,
            Close = 3
        }

        public enum NZInfodeskAppUpdateStatus
        {
            None = 0,
            Latest = 1,
            UpdateRecommended = 2,
            UpdateRequired = 3
        }
    }
}
