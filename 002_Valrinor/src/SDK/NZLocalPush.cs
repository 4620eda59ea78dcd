using System.Collections.Generic;

namespace Valrinor.SDK
{
    public sealed class NZLocalPush : NZObject<string, object>
    {
        internal NZLocalPush(Dictionary<string, object> dic) : base(dic)
        {
        }

        private static readonly string keyFireTime = "fireTime";
        private static readonly string keyTitle = "title";
        private static readonly string keyContent = "content";
        private static readonly string keyProperties = "properties";

        /// <summary>
        /// The second argument is the fallback for a missing key, so a notification without
        /// "fireTime" reports 0.
        /// </summary>
        public long fireTime { get { return this.GetValueOrDefault<string, long>(keyFireTime, (long)0); } }
        public string title { get { return this.GetValueOrDefault<string, string>(keyTitle, ""); } }
        public string content { get { return this.GetValueOrDefault<string, string>(keyContent, ""); } }
        /// <summary>
        /// C# evaluates arguments eagerly, so this fallback dictionary is allocated on every read
        /// even when the key exists.
        /// </summary>
        public Dictionary<string, object> properties { get { return this.GetValueOrDefault<string, Dictionary<string, object>>(keyProperties, new Dictionary<string, object>()); } }

        public static NZResult<NZLocalPush> AddLocalNotification(int fireSec, string title, string content, Dictionary<string, object> property)
        {
            return Internal.InterfaceBroker.Request<NZLocalPush>(
                "Valrinor://LocalPush.addLocalNotification",
                () =>
                {
                    var dic = new Dictionary<string, object>();
                    // Outgoing keys differ from the stored ones: "fireSec" versus "fireTime", and
                    // "property" versus "properties".
                    dic.Add("fireSec", fireSec);
                    dic.Add("title", title);
                    dic.Add("content", content);
                    dic.Add("property", property);
                    return dic;
                },
                (code, description, _content) =>
                {
                    // The caller gets a null payload on any non-success code or when "localPush"
                    // is absent.
                    if (code == NZResult.NZResultCode.Success && _content.ContainsKey("localPush"))
                    {
                        // The cast throws InvalidCastException if the entry is not a
                        // Dictionary<string, object>.
                        return new NZLocalPush((Dictionary<string, object>)_content["localPush"]);
                    }
                    else {
                        return null;
                    }
                }).Acquire();
        }

        public static NZResult RemoveAllNotifications()
        {
            return Internal.InterfaceBroker.Request(
                "Valrinor://LocalPush.removeAllLocalNotifications",
                () =>
                {
                    var dic = new Dictionary<string, object>();
                    return dic;
                }).Acquire();
        }

        public void RemoveLocalNotifications()
        {
            Internal.InterfaceBroker.Request(
                "Valrinor://LocalPush.removeLocalNotification",
                () =>
                {
                    var dic = new Dictionary<string, object>();
                    // The notification is identified by its full stored dictionary.
                    dic.Add("localPush", AsDictionary());
                    return dic;
                });
        }

        public bool ModifyLocalNotification(int fireSec)
        {
            // Acquire(false) reduces the outcome to the result's isSuccess flag.
            return Internal.InterfaceBroker.Request(
                "Valrinor://LocalPush.modifyLocalNotification",
                () =>
                {
                    var dic = new Dictionary<string, object>();
                    dic.Add("localPush", AsDictionary());
                    dic.Add("fireSec", fireSec);
                    return dic;
                }).Acquire(false).isSuccess;
        }
    }
}
