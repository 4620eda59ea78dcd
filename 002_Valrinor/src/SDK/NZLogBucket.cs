using System;
using System.Collections.Generic;
using Valrinor.Internal;
using Valrinor.SDK.Internal;

namespace Valrinor.SDK
{
	public sealed class NZLogBucket
	{
		//Properties
		public static NZPlayerGameData playerGameData { get { return new NZLogBucket.NZPlayerGameData(); } }

        /// <summary>
        /// Shortest SendLog form: it fills both tags with empty strings and the body with a new
        /// empty dictionary, so the request still carries all four keys.
        /// </summary>
        [Obsolete]
        public static NZResult SendLog(string code)
        {
            return SendLog(code, "", "", new Dictionary<string, object>());
        }

        /// <summary>
        /// Keeps the caller's body but sends empty tags; the same dictionary reference is placed
        /// under "logBody".
        /// </summary>
        [Obsolete]
        public static NZResult SendLog(string code, Dictionary<string, object> body)
        {
            return SendLog(code, "", "", body);
        }

        /// <summary>
        /// Only tag2 falls back to an empty string here.
        /// </summary>
        [Obsolete]
        public static NZResult SendLog(string code, string tag1, Dictionary<string, object> body)
        {
            return SendLog(code, tag1, "", body);
        }

        /// <summary>
        /// Base of the synchronous SendLog chain that every other synchronous SendLog overload
        /// reaches. It sends code, tag1, tag2 and the body under "logBody" to LogBucket.sendLog
        /// with a null result converter, and returns the NZResult produced by Acquire(false).
        /// </summary>
        [Obsolete]
	    public static NZResult SendLog(string code, string tag1, string tag2, Dictionary<string, object> body)
		{
            // Acquire runs inside the using block, so the Logger is disposed only after the result
            // has been taken.
            using (new Logger())
            {
                // The parameters are supplied as a lambda over the captured arguments, so the
                // dictionary is built when the broker invokes it rather than at this line.
                return InterfaceBroker.Request("Valrinor://LogBucket.sendLog", () => new Dictionary<string, object>
                {
                    { "code", code },
                    { "tag1", tag1 },
                    { "tag2", tag2 },
                    { "logBody", body }
                }, null).Acquire(false);
            }
		}

        /// <summary>
        /// Callback form with only a code: empty tags and an empty body, forwarded to the
        /// four-argument callback overload.
        /// </summary>
        [Obsolete]
        public static void SendLog( string code, 
                                    Action< NZResult > callback )
        {
            SendLog( code, "", "", new Dictionary< string, object >(), callback );
        }

        [Obsolete]
        public static void SendLog( string code, 
                                    Dictionary< string, object > body, 
                                    Action< NZResult > callback)
        {
            SendLog( code, "", "", body, callback );
        }

        [Obsolete]
        public static void SendLog( string code, 
                                    string tag1, 
                                    Dictionary< string, object > body, 
                                    Action< NZResult > callback ) 
        {
            SendLog( code, tag1, "", body, callback );
        }

        /// <summary>
        /// Base of the callback SendLog chain.
        /// </summary>
        [Obsolete]
        public static void SendLog( string code, 
                                    string tag1, 
                                    string tag2, 
                                    Dictionary< string, object > body,
                                    Action< NZResult > callback ) 
        {
            // Instead of handing the callback to the broker, as the newer methods do, this wraps
            // the whole synchronous SendLog in Async.RunAsync and gives its NZResult to callback.
            Async.RunAsync( () => SendLog ( code, tag1, tag2, body ),
                            callback );
        }

        //Methods
        [Obsolete]
        private static Future< NZResult > _SendActionLog( string category, 
                                                          string action, 
                                                          string grade, 
                                                          string label, 
                                                          string valueStr, 
                                                          long? valueNo, 
                                                          Action< NZResult > callback )
        {
            // Shared by both SendActionLog overloads: the callback overload passes its callback
            // and ignores the returned Future, and the synchronous one passes null and acquires
            // it. The using block ends when this method returns the Future, not when the Future
            // completes.
            using (new Logger())
            {
                // Optional arguments left at their defaults are still sent, as null entries.
                // Because valueNo is a nullable long, an explicit 0 and an omitted value stay
                // distinct (0 versus null).
                return InterfaceBroker.RequestAsync("Valrinor://LogBucket.sendActionLog", () => new Dictionary<string, object>
                {
                    { "category", category },
                    { "action", action },
                    { "grade", grade },
                    { "label", label },
                    { "valueStr", valueStr },
                    { "valueNo", valueNo }
                }, null, callback);
            }
        }

        /// <summary>
        /// Every parameter after action defaults to null. For example, SendActionLog("ui", "open",
        /// callback: cb) sends the two given strings plus four null fields.
        /// </summary>
        [Obsolete]
        public static void SendActionLog(string category, string action, string grade = null, string label = null, string valueStr = null, long? valueNo = null, Action<NZResult> callback = null)
        {
            // The Future is discarded, so the outcome reaches the caller only through callback;
            // with a null callback the result is not observed anywhere.
            _SendActionLog(category, action, grade, label, valueStr, valueNo, callback);
        }

        [Obsolete]
        public static NZResult SendActionLog(string category, string action, string grade = null, string label = null, string valueStr = null, long? valueNo = null)
        {
            // Passes a null callback and returns whatever Acquire(false) yields from the Future.
            return _SendActionLog(category, action, grade, label, valueStr, valueNo, null).Acquire(false);
        }

        [Obsolete]
        private static Future< NZResult > _SendNetworkLog( string category, 
                                                           string grade,
                                                           string label, 
                                                           string valueStr, 
                                                           long? valueNo,
                                                           Action< NZResult > callback )
        {
            // Mirrors _SendActionLog without the action field and targets sendNetworkLog; the
            // Logger scope again ends when the Future is returned.
            using (new Logger())
            {
                // Five keys: category, grade, label, valueStr and valueNo, with null for each
                // optional argument left out.
                return InterfaceBroker.RequestAsync("Valrinor://LogBucket.sendNetworkLog", () => new Dictionary<string, object>
                {
                    { "category", category },
                    { "grade", grade },
                    { "label", label },
                    { "valueStr", valueStr },
                    { "valueNo", valueNo }
                }, null, callback);
            }
        }

        [Obsolete]
        public static void SendNetworkLog(string category, string grade = null, string label = null, string valueStr = null, long? valueNo = null, Action<NZResult> callback = null)
        {
            // Drops the Future; the result goes only to callback.
            _SendNetworkLog(category, grade, label, valueStr, valueNo, callback);
        }

        [Obsolete]
        public static NZResult SendNetworkLog(string category, string grade = null, string label = null, string valueStr = null, long? valueNo = null)
        {
            // Synchronous form: null callback, result taken with Acquire(false).
            return _SendNetworkLog(category, grade, label, valueStr, valueNo, null).Acquire(false);
        }

        /// <summary>
        /// The write helpers from here through _WriteResourceLog share one shape. The caller's
        /// dictionary is nested under "logBody" without being read or altered here, and only the
        /// address tells action, network, round, item and resource logs apart.
        /// </summary>
        private static Future<NZResult> _WriteActionLog(Dictionary<string, object> logBody, Action<NZResult> callback)
        {
            using (new Logger())
            {
                return InterfaceBroker.RequestAsync("Valrinor://LogBucket.writeActionLog", () => new Dictionary<string, object>
                {
                    { "logBody", logBody }
                }, null, callback);
            }
        }

        public static void WriteActionLog(Dictionary<string, object> logBody, Action<NZResult> callback)
        {
            // The Future is dropped; completion is reported only to callback.
            _WriteActionLog(logBody, callback);
        }

        public static void WriteActionLog(Dictionary<string, object> logBody)
        {
            // Unlike the synchronous SendActionLog, this returns void, so the NZResult from
            // Acquire(false) is discarded and the caller receives no status.
            _WriteActionLog(logBody, null).Acquire(false);
        }

        private static Future<NZResult> _WriteNetworkLog(Dictionary<string, object> logBody, Action<NZResult> callback)
        {
            using (new Logger())
            {
                // Same request shape as writeActionLog; only the address differs.
                return InterfaceBroker.RequestAsync("Valrinor://LogBucket.writeNetworkLog", () => new Dictionary<string, object>
                {
                    { "logBody", logBody }
                }, null, callback);
            }
        }

        public static void WriteNetworkLog(Dictionary<string, object> logBody, Action<NZResult> callback)
        {
            _WriteNetworkLog(logBody, callback);
        }

        public static void WriteNetworkLog(Dictionary<string, object> logBody)
        {
            // Acquires and discards the result, like the other void synchronous writers.
            _WriteNetworkLog(logBody, null).Acquire(false);
        }

        private static Future<NZResult> _WriteRoundLog(Dictionary<string, object> logBody, Action<NZResult> callback)
        {
            using (new Logger())
            {
                // Round logs use the same single-key "logBody" request.
                return InterfaceBroker.RequestAsync("Valrinor://LogBucket.writeRoundLog", () => new Dictionary<string, object>
                {
                    { "logBody", logBody }
                }, null, callback);
            }
        }

        public static void WriteRoundLog(Dictionary<string, object> logBody, Action<NZResult> callback)
        {
            _WriteRoundLog(logBody, callback);
        }

        public static void WriteRoundLog(Dictionary<string, object> logBody)
        {
            // Result acquired and discarded.
            _WriteRoundLog(logBody, null).Acquire(false);
        }

        private static Future<NZResult> _WriteItemLog(Dictionary<string, object> logBody, Action<NZResult> callback)
        {
            using (new Logger())
            {
                // Item logs use the same single-key "logBody" request.
                return InterfaceBroker.RequestAsync("Valrinor://LogBucket.writeItemLog", () => new Dictionary<string, object>
                {
                    { "logBody", logBody }
                }, null, callback);
            }
        }

        public static void WriteItemLog(Dictionary<string, object> logBody, Action<NZResult> callback)
        {
            _WriteItemLog(logBody, callback);
        }

        public static void WriteItemLog(Dictionary<string, object> logBody)
        {
            _WriteItemLog(logBody, null).Acquire(false);
        }

        private static Future<NZResult> _WriteResourceLog(Dictionary<string, object> logBody, Action<NZResult> callback)
        {
            using (new Logger())
            {
                // Resource logs use the same single-key "logBody" request.
                return InterfaceBroker.RequestAsync("Valrinor://LogBucket.writeResourceLog", () => new Dictionary<string, object>
                {
                    { "logBody", logBody }
                }, null, callback);
            }
        }

        public static void WriteResourceLog(Dictionary<string, object> logBody, Action<NZResult> callback)
        {
            _WriteResourceLog(logBody, callback);
        }

        public static void WriteResourceLog(Dictionary<string, object> logBody)
        {
            _WriteResourceLog(logBody, null).Acquire(false);
        }

        internal static void WriteBasicLog(string code, string tag1, string tag2, Dictionary<string, object> body)
        {
        }

        /// <summary>
        /// Sends category, action and label to startLatencyCheck. The request carries no time
        /// value, and it has the same three-key shape as _StopLatencyCheck, differing only in
        /// address.
        /// </summary>
        private static Future< NZResult > _StartLatencyCheck( string category, 
                                                               string action, 
                                                               string label, 
                                                               Action< NZResult > callback)
        {
            using (new Logger())
            {
                return InterfaceBroker.RequestAsync("Valrinor://LogBucket.startLatencyCheck", () => new Dictionary<string, object>
                {
                    { "category", category },
                    { "action", action },
                    { "label", label }
                }, null, callback);
            }
        }

        public static void StartLatencyCheck( string category, 
                                              string action, 
                                              string label, 
                                              Action< NZResult > callback)
        {
            // Callback form: the Future is dropped and the result goes to callback.
            _StartLatencyCheck(category, action, label, callback);
        }
        
        public static void StartLatencyCheck( string category, 
                                              string action, 
                                              string label)
        {
            // Synchronous form whose acquired result is discarded because the method returns void.
            _StartLatencyCheck(category, action, label, null).Acquire(false);
        }

        /// <summary>
        /// Counterpart to _StartLatencyCheck with an identical parameter dictionary, sent to
        /// stopLatencyCheck.
        /// </summary>
        private static Future< NZResult > _StopLatencyCheck( string category, 
                                                             string action, 
                                                             string label, 
                                                             Action< NZResult > callback)
        {
            using (new Logger())
            {
                return InterfaceBroker.RequestAsync("Valrinor://LogBucket.stopLatencyCheck", () => new Dictionary<string, object>
                {
                    { "category", category },
                    { "action", action },
                    { "label", label }
                }, null, callback);
            }
        }

        public static void StopLatencyCheck( string category, 
                                             string action, 
                                             string label, 
                                             Action< NZResult > callback)
        {
            _StopLatencyCheck(category, action, label, callback);
        }
        
        public static void StopLatencyCheck( string category, 
                                             string action, 
                                             string label)
        {
            // Acquires and discards the stop result.
            _StopLatencyCheck(category, action, label, null).Acquire(false);
        }

        /// <summary>
        /// value is a non-nullable long, so unlike valueNo in the action and network logs it is
        /// always sent as a number, including 0.
        /// </summary>
        private static Future<NZResult> _AccumulateValue(string category,
                                                         string action, 
                                                         string label,
                                                         long value, 
                                                         Action<NZResult> callback)
        {
            using (new Logger())
            {
                return InterfaceBroker.RequestAsync("Valrinor://LogBucket.accumulateValue", () => new Dictionary<string, object>
                {
                    { "category", category },
                    { "action", action },
                    { "label", label },
                    { "value", value }
                }, null, callback);
            }
        }

        public static void AccumulateValue(string category,
                                           string action,
                                           string label,
                                           long value,
                                           Action<NZResult> callback)
        {
            // Callback form; the Future is not kept.
            _AccumulateValue(category, action, label, value, callback);
        }

        public static void AccumulateValue(string category,
                                           string action,
                                           string label,
                                           long value)
        {
            // Synchronous form; the NZResult from Acquire(false) is discarded.
            _AccumulateValue(category, action, label, value, null).Acquire(false);
        }

        /// <summary>
        /// Field-free view of per-player game data. Each getter sends a get request with no
        /// parameters and converts the reply, and each setter sends a set request carrying the new
        /// value.
        /// </summary>
        public class NZPlayerGameData
        {
            //Constructor
            public NZPlayerGameData()
            {

            }

            //Properties
            public int level
            {
                get
                {
                    // The parameter builder returns null, so no parameters are sent. The converter
                    // receives code, description and content, and the property returns the content
                    // of the acquired result.
                    return InterfaceBroker.Request("Valrinor://PlayerGameData.getLevel",
                                                    () => null,
                                                    (code, description, content) =>
                                                    {
                                                        // Convert.ToInt32 accepts a boxed number or a
                                                        // numeric string: a boxed long 12 and the string
                                                        // "12" both give 12. The reply content must hold a
                                                        // "level" entry, because it is read by direct index.
                                                        return Convert.ToInt32(content["level"]);
                                                    }).Acquire(false).content;
                }
                set
                {
                    // Sends the new value under "level" to setLevel with a null converter; the
                    // setter reports nothing about the outcome.
                    InterfaceBroker.Request("Valrinor://PlayerGameData.setLevel",
                                            () => new Dictionary<string, object>
                                            {
                                                { "level", value }
                                            },
                                            null);
                }
            }

            public int grade
            {
                get
                {
                    return InterfaceBroker.Request("Valrinor://PlayerGameData.getGrade",
                                                    () => null,
                                                    (code, description, content) =>
                                                    {
                                                        // Same conversion as level, reading the "grade"
                                                        // entry.
                                                        return Convert.ToInt32(content["grade"]);
                                                    }).Acquire(false).content;
                }
                set
                {
                    // The grade value goes under the "grade" key.
                    InterfaceBroker.Request("Valrinor://PlayerGameData.setGrade",
                                            () => new Dictionary<string, object>
                                            {
                                                { "grade", value }
                                            },
                                            null);
                }
            }

            /// <summary>
            /// All five cohort slots use the same key, "cohort", in both directions; only the
            /// address (getCohort1 to getCohort5, setCohort1 to setCohort5) selects the slot.
            /// </summary>
            public string cohort1
            {
                get
                {
                    return InterfaceBroker.Request("Valrinor://PlayerGameData.getCohort1",
                                                    () => null,
                                                    (code, description, content) =>
                                                    {
                                                        // A direct cast: a non-string value throws
                                                        // InvalidCastException, while a null value comes
                                                        // through as null.
                                                        return (string)content["cohort"];
                                                    }).Acquire(false).content;
                }
                set
                {
                    InterfaceBroker.Request("Valrinor://PlayerGameData.setCohort1",
                                            () => new Dictionary<string, object>
                                            {
                                                { "cohort", value }
                                            },
                                            null);
                }
            }

            /// <summary>
            /// Same pattern as cohort1, routed to the Cohort2 addresses.
            /// </summary>
            public string cohort2
            {
                get
                {
                    return InterfaceBroker.Request("Valrinor://PlayerGameData.getCohort2",
                                                    () => null,
                                                    (code, description, content) =>
                                                    {
                                                        return (string)content["cohort"];
                                                    }).Acquire(false).content;
                }
                set
                {
                    InterfaceBroker.Request("Valrinor://PlayerGameData.setCohort2",
                                            () => new Dictionary<string, object>
                                            {
                                                { "cohort", value }
                                            },
                                            null);
                }
            }

            /// <summary>
            /// Same pattern, routed to the Cohort3 addresses.
            /// </summary>
            public string cohort3
            {
                get
                {
                    return InterfaceBroker.Request("Valrinor://PlayerGameData.getCohort3",
                                                    () => null,
                                                    (code, description, content) =>
                                                    {
                                                        return (string)content["cohort"];
                                                    }).Acquire(false).content;
                }
                set
                {
                    InterfaceBroker.Request("Valrinor://PlayerGameData.setCohort3",
                                            () => new Dictionary<string, object>
                                            {
                                                { "cohort", value }
                                            },
                                            null);
                }
            }

            /// <summary>
            /// Same pattern, routed to the Cohort4 addresses.
            /// </summary>
            public string cohort4
            {
                get
                {
                    return InterfaceBroker.Request("Valrinor://PlayerGameData.getCohort4",
                                                    () => null,
                                                    (code, description, content) =>
                                                    {
                                                        return (string)content["cohort"];
                                                    }).Acquire(false).content;
                }
                set
                {
                    InterfaceBroker.Request("Valrinor://PlayerGameData.setCohort4",
                                            () => new Dictionary<string, object>
                                            {
                                                { "cohort", value }
                                            },
                                            null);
                }
            }

            /// <summary>
            /// Same pattern, routed to the Cohort5 addresses.
            /// </summary>
            public string cohort5
            {
                get
                {
                    return InterfaceBroker.Request("Valrinor://PlayerGameData.getCohort5",
                                                    () => null,
                                                    (code, description, content) =>
                                                    {
                                                        return (string)content["cohort"];
                                                    }).Acquire(false).content;
                }
                set
                {
                    InterfaceBroker.Request("Valrinor://PlayerGameData.setCohort5",
                                            () => new Dictionary<string, object>
                                            {
                                                { "cohort", value }
                                            },
                                            null);
                }
            }
        }

    }
}
