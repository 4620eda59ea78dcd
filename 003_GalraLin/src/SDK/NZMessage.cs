/*
 * Wraps one mailbox message stored as a string-keyed dictionary and provides static calls that
 * load, count, mark as read and delete messages. Each property looks up a fixed key in the
 * underlying dictionary and falls back to a default when the key is absent. Each API call first
 * checks its preconditions through NZCore.instance.AssertCallback, then builds an NZSessionRequest
 * and sends it with NZCore.instance.SendRequest. The response handler parses the content, logs the
 * outcome and turns any exception into an OtherReason result. The callback, when not null, runs
 * after success, failure and exception alike, and default values fill in anything that was not
 * parsed.
 */
using GalraLin.Common;
using GalraLin.Internal;
using System;
using System.Collections.Generic;
using System.Linq;


namespace GalraLin.SDK
{
    /// <summary>
    /// A view over the dictionary given to the constructor. Only state has a setter, and it is
    /// internal, so outside the assembly a message can only be read. MarkAsReadMessages and
    /// DeleteMessages use that setter to change the caller's objects in place.
    /// </summary>
    public sealed class NZMessage : NZObject<string, object>
    {
        public NZMessage(Dictionary<string, object> dic) : base(dic) { }

        /// <summary>
        /// These are the dictionary keys the properties read. Some wire names differ from the
        /// property names: readTime reads "confirmedTime" and expiryTime reads "expiredTime".
        /// </summary>
        private static readonly string keyMessage = "message";

        private static readonly string keyMessageId = "messageId";

        private static readonly string keyMessageBoxId = "messageBoxId";

        private static readonly string keyMessageState = "state";

        private static readonly string keySenderId = "senderId";

        private static readonly string keyTitle = "title";

        private static readonly string keyBody = "body";

        private static readonly string keyItems = "items";

        private static readonly string keyConfirmedTime = "confirmedTime";

        private static readonly string keyExpiryTime = "expiredTime";

        private static readonly string keyResourceMap = "resourceMap";

        /// <summary>
        /// Each value is a distinct bit, so states can be OR-ed together: Unread | Read is 3. A
        /// combined value equals no single member, which matters for the exact comparison in
        /// MarkAsReadMessages.
        /// </summary>
        [System.Flags]
        public enum NZMessageState
        {
            Unread = 1,

            Read = 2,

            Expired = 4,

            Deleted = 8
        }

        /// <summary>
        /// This is the page result passed to the LoadMessages callback. Its setters are internal,
        /// so callers can only read it.
        /// </summary>
        public sealed class NZMessageResponse : NZObject<string, object>
        {
            public long nextPageKey { get; internal set; }

            public List<NZMessage> messages { get; internal set; }

            public int maxCount { get; internal set; }

            public int totalCount { get; internal set; }

            internal NZMessageResponse()
            {
                // LoadMessages sets every property through an object initializer, which runs after
                // this constructor. So this PageKeyEnd is replaced by the parsed nextPageKey,
                // which is 0 when the server omits it.
                nextPageKey = PageKeyEnd;
                messages = new List<NZMessage>();
            }

            public override Dictionary<string, object> GetDictionary()
            {
                // The "messages" entry is a lazy LINQ sequence, not a list. Each message's
                // GetDictionary runs again whenever the sequence is enumerated, so it reflects
                // state changes made after this call.
                return new Dictionary<string, object>
                {
                    { "nextPageKey", nextPageKey },
                    { "messages", messages.Select(x => x.GetDictionary()) },
                    { "maxCount", maxCount },
                    { "totalCount", totalCount }
                };
            }
        }


        /// <summary>
        /// These are the sentinel page keys: long.MaxValue and -1. A new NZMessageResponse starts
        /// its nextPageKey at PageKeyEnd.
        /// </summary>
        public static readonly long PageKeyInit = long.MaxValue;
        public static readonly long PageKeyEnd = -1;


        /// <summary>
        /// These are named senderId values. The senderId property returns whatever string the
        /// dictionary holds, so it is not limited to these.
        /// </summary>
        public static readonly string SenderIdCoupon = "coupon";
        public static readonly string SenderIdPromotion = "promotion";
        public static readonly string SenderIdAdmin = "admin";
        public static readonly string SenderIdNotice = "notice";
        public static readonly string SenderIdAchievement = "achievement";
        public static readonly string SenderIdTournament = "tournament";


        public string messageId { get { return GetValueOrDefault(keyMessageId, (string)null); } }

        public string messageBoxId { get { return GetValueOrDefault(keyMessageBoxId, (string)null); } }

        /// <summary>
        /// The getter falls back to Expired when no state is stored. The setter stores the enum's
        /// name string, not its number; for example, Read is stored as "Read".
        /// </summary>
        public NZMessageState state { get { return GetValueOrDefault(keyMessageState, NZMessageState.Expired); } internal set { this[keyMessageState] = value.ToString(); } }

        public string senderId { get { return GetValueOrDefault(keySenderId, (string)null); } }


        public string title { get { return GetValueOrDefault(keyTitle, (string)null); } }

        public string body { get { return GetValueOrDefault(keyBody, (string)null); } }

        public List<NZItem> items
        {
            get
            {
                // Items are rebuilt on every read. When the key is absent the result is null, not
                // an empty list. Otherwise a new list of new NZItem wrappers is returned, so
                // adding to or removing from that list does not change the message.
                List<Dictionary<string, object>> itemList = GetValueOrDefault(keyItems, (List<Dictionary<string, object>>)null);
                if (itemList != null)
                {
                    List<NZItem> items_ = new List<NZItem>();
                    foreach (Dictionary<string, object> itt in itemList)
                    {
                        items_.Add(new NZItem(itt));
                    }
                    return items_;
                }
                return null;
            }
        }

        /// <summary>
        /// The fallback is 0 when the timestamp key is missing. The same holds for expiryTime
        /// below.
        /// </summary>
        public long readTime { get { return GetValueOrDefault(keyConfirmedTime, (long)0); } }

        public long expiryTime { get { return GetValueOrDefault(keyExpiryTime, (long)0); } }

        public Dictionary<string, object> resourceMap { get { return GetValueOrDefault(keyResourceMap, (Dictionary<string, object>)null); } }


        #region MessageAPIs

        /// <summary>
        /// Load messages from the mailbox.
        /// </summary>
        /// <param name="messageBoxId"></param>
        /// <param name="states"></param>
        /// <param name="pageKey"></param>
        /// <param name="count"></param>
        /// <param name="callback"></param>
        public static void LoadMessages(string messageBoxId, NZMessageState states, long pageKey, int count, Action<NZResult, NZMessageResponse> callback)
        {
            // Both checks run before anything is sent: the session must be authorized, and count
            // must be at least 1. When AssertCallback returns true, the call ends here, with null
            // offered as the response value.
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(NZResult.ResultCode.SDKNeedAccount), null, callback)) { return; }

            if (NZCore.instance.AssertCallback(count > 0, new NZResult(NZResult.ResultCode.SDKArgumentException, "count less than 1"), null, callback)) { return; }

            NZSessionRequest request = NZSessionRequest.LoadMessagesRequest(messageBoxId, states, pageKey, count);

            // The handler runs when the server replies. Every parsed value starts at a default, so
            // a failed or partly parsed reply still produces a full response object.
            NZCore.instance.SendRequest(request, (NZResult result, Dictionary<string, object> content) =>
            {
                // messages stays null on failure. On success it becomes a list, which is empty
                // when the reply has no messages.
                List<NZMessage> messages = null;
                long nextPageKey_ = 0;
                int maxCount_ = 0;
                int totalCount_ = 0;
                try
                {
                    if (result.isSuccess)
                    {
                        messages = new List<NZMessage>();
                        // The casts to List<object> and, below, to Dictionary<string, object>
                        // throw on any other shape. That exception lands in the catch below and
                        // becomes an OtherReason result.
                        if (content.ContainsKey("messages") && ((List<object>)content["messages"]).Count > 0)
                        {
                            List<object> messageList = (List<object>)content["messages"];
                            if (messageList != null)
                            {
                                foreach (Dictionary<string, object> msg in messageList)
                                {
                                    messages.Add(new NZMessage(msg));
                                }
                            }
                        }

                        // Convert.ToInt64 and Convert.ToInt32 accept any numeric type the parser
                        // produced. A value outside the target range throws OverflowException,
                        // which is also caught below.
                        if (content.ContainsKey("nextPageKey"))
                        {
                            nextPageKey_ = Convert.ToInt64(content["nextPageKey"]);
                        }
                        if (content.ContainsKey("maxCount"))
                        {
                            maxCount_ = Convert.ToInt32(content["maxCount"]);
                        }

                        if (content.ContainsKey("totalCount"))
                        {
                            totalCount_ = Convert.ToInt32(content["totalCount"]);
                        }
                        NZDebug.Debug(string.Format("NZMessage::LoadMessages result : {0}", result.ToString()));
                    }
                    else
                    {
                        NZDebug.Error(string.Format("NZMessage::LoadMessages result : {0}", result.ToString()));
                    }
                }
                catch (Exception ee)
                {
                    // The result is replaced, but messages keeps anything already added. For
                    // example, if the second entry fails its cast, the response still holds the
                    // first message.
                    NZDebug.Exception(ee);
                    result = new NZResult(NZResult.ResultCode.OtherReason, ee.ToString());
                }

                // The response is built whether the call succeeded or not. On failure it carries
                // null messages and zero counts and page key.
                NZMessageResponse resp = new NZMessageResponse
                {
                    messages = messages,
                    nextPageKey = nextPageKey_,
                    maxCount = maxCount_,
                    totalCount = totalCount_
                };

                if (callback != null)
                {
                    callback(result, resp);
                }
            });
        }


        /// <summary>
        /// Load mailbox count
        /// </summary>
        /// <param name="messageBoxId"></param>
        /// <param name="callback"></param>
        [ResponseId("messageCount")]
        public static void LoadUnreadMessageCount(string messageBoxId, Action<NZResult, int> callback)
        {
            // Authorization is the only precondition, and 0 is the count offered when it fails.
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(NZResult.ResultCode.SDKNeedAccount), 0, callback)) { return; }

            NZSessionRequest request = NZSessionRequest.LoadUnreadMessageCountsRequest(messageBoxId);

            NZCore.instance.SendRequest(request, (NZResult result, Dictionary<string, object> content) =>
            {
                // count_ stays 0 when the request fails, when the "count" key is absent, or when
                // parsing throws. A caller cannot tell these apart from a real zero without
                // checking the result.
                int count_ = 0;
                try
                {
                    if (result.isSuccess)
                    {
                        if (content.ContainsKey("count"))
                        {
                            count_ = Convert.ToInt32(content["count"]);
                        }
                        NZDebug.Debug(string.Format("NZMessage::LoadUnreadMessageCount result : {0}", result.ToString()));
                    }
                    else
                    {
                        NZDebug.Error(string.Format("NZMessage::LoadUnreadMessageCount result : {0}", result.ToString()));
                    }
                }
                catch (Exception ee)
                {
                    NZDebug.Exception(ee);
                    result = new NZResult(NZResult.ResultCode.OtherReason, ee.ToString());
                }

                if (callback != null)
                {
                    callback(result, count_);
                }
            });
        }


        /// <summary>
        /// Preconditions: the session is authorized, and the list is non-null and not empty. The
        /// same list object is captured by the handler, so its contents when the reply arrives
        /// decide which messages are updated locally.
        /// </summary>
        public static void MarkAsReadMessages(List<NZMessage> messages, Action<NZResult> callback)
        {
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(NZResult.ResultCode.SDKNeedAccount), callback)) { return; }

            if (NZCore.instance.AssertCallback(messages != null, new NZResult(NZResult.ResultCode.SDKArgumentException, "messages is invalid"), callback)) { return; }

            if (NZCore.instance.AssertCallback(messages.Count > 0, new NZResult(NZResult.ResultCode.SDKArgumentException, "messages count is 0"), callback)) { return; }

            NZSessionRequest request = NZSessionRequest.MarkAsReadMessagesRequest(messages);

            NZCore.instance.SendRequest(request, (NZResult result, Dictionary<string, object> content) =>
            {
                try
                {
                    if (result.isSuccess)
                    {
                        // Local states change only after the server reports success. Only a state
                        // exactly equal to Unread becomes Read; a combined value such as Unread |
                        // Expired (5) is left as it is.
                        foreach (NZMessage msg in messages)
                        {
                            if (msg.state == NZMessageState.Unread)
                            {
                                msg.state = NZMessageState.Read;
                            }
                        }
                        NZDebug.Debug(string.Format("NZMessage::MarkAsReadMessages result : {0}", result.ToString()));
                    }
                    else
                    {
                        NZDebug.Error(string.Format("NZMessage::MarkAsReadMessages result : {0}", result.ToString()));
                    }
                }
                catch (Exception ee)
                {
                    NZDebug.Exception(ee);
                    result = new NZResult(NZResult.ResultCode.OtherReason, ee.ToString());
                }

                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        /// <summary>
        /// The preconditions are the same as in MarkAsReadMessages, and the request is built from
        /// the same list that the handler later updates.
        /// </summary>
        public static void DeleteMessages(List<NZMessage> messages, Action<NZResult> callback)
        {
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(NZResult.ResultCode.SDKNeedAccount), callback)) { return; }

            if (NZCore.instance.AssertCallback(messages != null, new NZResult(NZResult.ResultCode.SDKArgumentException, "messages is invalid"), callback)) { return; }

            if (NZCore.instance.AssertCallback(messages.Count > 0, new NZResult(NZResult.ResultCode.SDKArgumentException, "messages count is 0"), callback)) { return; }

            NZSessionRequest request = NZSessionRequest.DeleteMessagesRequest(messages);

            NZCore.instance.SendRequest(request, (NZResult result, Dictionary<string, object> content) =>
            {
                try
                {
                    if (result.isSuccess)
                    {
                        // On success, every message in the list is set to Deleted, whatever its
                        // earlier state, including read or expired ones.
                        foreach (NZMessage msg in messages)
                        {
                            msg.state = NZMessageState.Deleted;
                        }

                        NZDebug.Debug(string.Format("NZMessage::DeleteMessages result : {0}", result.ToString()));
                    }
                    else
                    {
                        NZDebug.Error(string.Format("NZMessage::DeleteMessages result : {0}", result.ToString()));
                    }
                }
                catch (Exception ee)
                {
                    NZDebug.Exception(ee);
                    result = new NZResult(NZResult.ResultCode.OtherReason, ee.ToString());
                }

                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        #endregion MessageAPIs

    }
}
