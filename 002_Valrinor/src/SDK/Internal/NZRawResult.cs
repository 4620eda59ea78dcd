/*
 * A reply that callers can only read, built solely through static factories for each wire layout.
 * Every factory keeps the raw string. On any parse, cast or key failure, the factory replaces the
 * result with CreateFromException's output instead.
 */
using System;
using System.Collections.Generic;
using Valrinor.Base;

namespace Valrinor.SDK.Internal
{
    internal class NZRawResult
    {
        public string rawstring { get; private set; }
        public int txNo { get; private set; }
        public int code { get; private set; }
        public string scheme { get; private set; }
        public string description { get; private set; }
        public Dictionary<string, object> content { get; private set; }
        public string protocolVersion { get; private set; }
        public bool isNotiMessage
        {
            get
            {
                return this.scheme != null && this.scheme.StartsWith("Noti://");
            }
        }

        private NZRawResult(string protocolVersion)
        {
            this.protocolVersion = protocolVersion;
        }

        // 압축된 응답 json으로 부터 프로퍼티 초기화
        // ["Noti://update-native", {"code":-100000, "message":"데이터 처리 중 문제 발생", "content":null}]
        public static NZRawResult CreateFromProtocolCompact(string json)
        {
            NZDebug.Verbose("NZRawResult::CreateFromProtocolCompact : " + json);

            var obj = new NZRawResult(ProtocolVersion.Compact);
            obj.rawstring = json;

            try
            {
                List<object> lv1 = NZJson.JsonToObject<List<object>>(json);
                obj.scheme = (string)lv1[0];
                obj.content = (Dictionary<string, object>)lv1[1];
                // The compact layout carries no status, so a successful parse always reports code
                // 200.
                obj.code = 200;
                obj.description = "No description provided";
            }
            catch(Exception e)
            {
                obj = CreateFromException(e);
            }
            return obj;
        }

        // 일반 요청 응답 (V1)json으로 부터 프로퍼티 초기화
        // [status, desc, content]
        public static NZRawResult CreateFromProtocolV1(string json)
        {
            NZDebug.Verbose("NZRawResult::CreateFromProtocolV1 : " + json);

            var obj = new NZRawResult(ProtocolVersion.V1);
            obj.rawstring = json;

            try
            {
                List<object> lv1 = NZJson.JsonToObject<List<object>>(json);
                // The unboxing cast succeeds only when the parsed number is a boxed int. Any other
                // numeric type throws and yields a ClientException result.
                obj.code = (int)(lv1[0]);
                obj.description = (string)(lv1[1]);

                // Content is optional: [200, "OK"] produces an empty content dictionary.
                if (lv1.Count >= 3)
                {
                    obj.content = (Dictionary<string, object>)lv1[2];
                }
                else
                {
                    obj.content = new Dictionary<string, object>();
                }
            }
            catch (Exception e)
            {
                obj = CreateFromException(e);
            }
            return obj;
        }

        // 실시간 헤임달 서버 (V2)
        // ["Req://Heimdall/request", {"status":200,"desc":"OK","content":null}]
        public static NZRawResult CreateFromProtocolV2(string json)
        {
            NZDebug.Verbose("NZRawResult::CreateFromProtocolV2 : " + json);

            var obj = new NZRawResult(ProtocolVersion.V2);
            obj.rawstring = json;

            try
            {
                //{"status":-100000,"desc":"Open User Info fail [1113]","content":null}
                List<object> lv1 = NZJson.JsonToObject<List<object>>(json);

                Dictionary<string, object> lv2_1 = (Dictionary<string, object>) lv1[1];
                Dictionary<string, object> lv2_2 = (Dictionary<string, object>) lv1[2];

                obj.code = (int)lv2_2["status"];
                obj.description = (string)lv2_2["desc"];
                obj.content = (Dictionary<string, object>)lv2_2["content"];

                // A missing status, desc, content or txNo key throws KeyNotFoundException and
                // takes the exception path.
                obj.txNo = (int)lv2_1["txNo"];
                obj.scheme = (string)lv1[0];
            }
            catch (Exception e)
            {
                obj = CreateFromException(e);
            }
            return obj;
        }

        // 예외로 부터 생성
        public static NZRawResult CreateFromException(Exception e)
        {
            // rawstring and scheme stay null and txNo stays 0. protocolVersion is V1 whichever
            // layout failed.
            var obj = new NZRawResult(ProtocolVersion.V1);
            obj.code = NZResult.NZResultCode.ClientException;
            obj.description = e.Message;
            obj.content = new Dictionary<string, object>();
            UnityEngine.Debug.LogException(e);
            return obj;
        }

        // 인스턴스로 생성
        public static NZRawResult CreateFromRawData(int code, string description, Dictionary<string, object> content)
        {
            // Built from values rather than JSON, so rawstring and scheme are null and txNo is 0.
            var obj = new NZRawResult(ProtocolVersion.V1);
            obj.code = code;
            obj.description = description;
            obj.content = content;
            return obj;
        }
    }
}
