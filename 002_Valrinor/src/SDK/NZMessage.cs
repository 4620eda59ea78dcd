/*
 * Wraps one mailbox message dictionary with typed getters, and holds the static mailbox calls,
 * each an asynchronous broker request that hands an NZResult to the callback. LoadMessages turns a
 * state flag set into names and builds an NZMessageResponse from a successful reply. A caller
 * pages by starting at PageKeyInit and passing each returned nextPageKey back. Mark-as-read and
 * delete share Change, which sends the messages' own dictionaries, so messages from an earlier
 * load can be passed straight back.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Valrinor.SDK.Internal;

namespace Valrinor.SDK
{
    /// <summary>
    /// One mailbox message, and the mailbox calls.
    /// </summary>
    [Serializable]
    public sealed class NZMessage : NZObject<string, object>
    {
        [Flags]
        public enum NZMessageState
        {
            /// <summary>
            /// Each state is one bit, so a filter can hold several; for example, Unread | Expired
            /// is 5.
            /// </summary>
            Unread = 1,
            Read = 2,
            Expired = 4,
            Deleted = 8,
            /// the messages still in the box
            All = Unread | Read,
        }

        public sealed class NZMessageResponse
        {
            public long nextPageKey { get; internal set; }
            public List<NZMessage> messages { get; internal set; }
            public int maxCount { get; internal set; }
            public int totalCount { get; internal set; }
        }

        /// <summary>
        /// Key for the first page; later calls pass the nextPageKey of the previous response.
        /// </summary>
        public static readonly long PageKeyInit = long.MaxValue;

        internal NZMessage(Dictionary<string, object> dic) : base(dic) {}

        public string messageId { get { return this.GetValueOrDefault(keyMessageId, (string)null); } }
        public string messageBoxId { get { return this.GetValueOrDefault(keyMessageBoxId, (string)null); } }
        public string senderId { get { return this.GetValueOrDefault(keySenderId, (string)null); } }
        public string title { get { return this.GetValueOrDefault(keyTitle, (string)null); } }
        public string body { get { return this.GetValueOrDefault(keyBody, (string)null); } }
        /// <summary>
        /// The stored key is "expiredTime", not "expiryTime"; a missing entry reads as 0.
        /// </summary>
        public long expiryTime { get { return this.GetValueOrDefault(keyExpiryTime, (long)0); } }
        public Dictionary<string, object> resourceMap { get { return this.GetValueOrDefault(keyResourceMap, (Dictionary<string, object>)null); } }
        /// <summary>
        /// A message without a state reads as Expired, not Unread.
        /// </summary>
        public NZMessageState state { get { return this.GetValueOrDefault(keyState, NZMessageState.Expired); } }

        /// <summary>
        /// Empty when the message carries no items.
        /// </summary>
        public List<NZItem> items
        {
            get
            {
                // Builds a new list on every read, so changes to the returned list do not reach
                // the message.
                var list = new List<NZItem>();
                object value;
                // A missing key, or a value that is not a sequence, gives the empty list.
                if (TryGetValue(keyItems, out value) && value is IEnumerable)
                {
                    // The typed foreach casts each element, so an element that is not a
                    // Dictionary<string, object> throws InvalidCastException.
                    foreach (Dictionary<string, object> item in (IEnumerable)value)
                    {
                        list.Add(new NZItem(item));
                    }
                }
                return list;
            }
        }

        static readonly string keyMessageId = "messageId";
        static readonly string keyMessageBoxId = "messageBoxId";
        static readonly string keySenderId = "senderId";
        static readonly string keyTitle = "title";
        static readonly string keyBody = "body";
        static readonly string keyItems = "items";
        static readonly string keyExpiryTime = "expiredTime";
        static readonly string keyResourceMap = "resourceMap";
        static readonly string keyState = "state";

        public static void LoadMessages(string messageBoxId, NZMessageState states, long pageKey, int count, Action<NZResult<NZMessageResponse>> callback)
        {
            // The state filter goes as flag names, e.g. All as ["Unread", "Read"].
            var stateNames = new List<string>();
            // Walks the four bits in a fixed order: Unread | Expired (5) gives ["Unread",
            // "Expired"], and a value with none of these bits sends an empty list.
            foreach (var each in new[] { NZMessageState.Unread, NZMessageState.Read, NZMessageState.Expired, NZMessageState.Deleted })
            {
                if ((states & each) != 0) stateNames.Add(each.ToString());
            }

            InterfaceBroker.RequestAsync("Valrinor://Message.loadMessages",
                () => new Dictionary<string, object> {
                    { "messageBoxId", messageBoxId }, { "states", stateNames }, { "pageKey", pageKey }, { "count", count } },
                (code, description, contents) =>
                {
                    // On failure the callback gets an empty list, with nextPageKey, maxCount and
                    // totalCount left at 0.
                    var response = new NZMessageResponse { messages = new List<NZMessage>() };
                    if (code == NZResult.NZResultCode.Success)
                    {
                        foreach (Dictionary<string, object> message in (IEnumerable)contents["messages"])
                        {
                            response.messages.Add(new NZMessage(message));
                        }
                        // Convert accepts whichever numeric type the parsed reply holds, where a
                        // direct unboxing cast would need the exact boxed type.
                        response.nextPageKey = Convert.ToInt64(contents["nextPageKey"]);
                        response.maxCount = Convert.ToInt32(contents["maxCount"]);
                        response.totalCount = Convert.ToInt32(contents["totalCount"]);
                    }
                    return response;
                },
                null,
                callback);
        }

        public static void LoadUnreadMessageCount(string messageBoxId, Action<NZResult<int>> callback)
        {
            InterfaceBroker.RequestAsync("Valrinor://Message.loadUnreadMessageCount",
                () => new Dictionary<string, object> { { "messageBoxId", messageBoxId } },
                (code, description, contents) => code == NZResult.NZResultCode.Success ? Convert.ToInt32(contents["messageCount"]) : 0,
                null,
                callback);
        }

        public static void MarkAsReadMessages(List<NZMessage> messages, Action<NZResult> callback)
        {
            Change("Valrinor://Message.markAsReadMessages", messages, callback);
        }

        public static void DeleteMessages(List<NZMessage> messages, Action<NZResult> callback)
        {
            Change("Valrinor://Message.deleteMessages", messages, callback);
        }

        /// <summary>
        /// Both mark-as-read and delete send one body, "messages", holding each message's
        /// AsDictionary result.
        /// </summary>
        private static void Change(string uri, List<NZMessage> messages, Action<NZResult> callback)
        {
            InterfaceBroker.RequestAsync(uri,
                () => new Dictionary<string, object> { { "messages", messages.ConvertAll(x => x.AsDictionary()) } },
                null,
                callback);
        }
    }
}
