/*
 * Queries and toggles push notification options by name, such as "player" or "night". IsEnablePush
 * blocks on a request and reduces the reply to a bool. EnablePush starts an asynchronous request
 * whose Future the blocking overload waits on and the callback overload hands to Async.RunAsync.
 */
using System.Collections.Generic;
using Valrinor.SDK.Internal;

namespace Valrinor.SDK
{
    public sealed class NZPush
    {
        public static readonly string PushOptionPlayer = "player";
        public static readonly string PushOptionNight = "night";

        public static bool IsEnablePush(string pushOption)
        {
            // Acquire is called without the main-thread check, so this call blocks the thread it
            // runs on, including the main thread.
            return Internal.InterfaceBroker.Request(
                "Valrinor://Push.isEnablePush",
                () => new Dictionary<string, object> {
                    {"pushOption", pushOption}
                },
                (code, description, contents) => {
                    // A failed reply without a boolean "enable" returns false.
                    if (contents == null || !contents.ContainsKey("enable") || !(contents["enable"] is bool)) return false;
                    return (bool)contents["enable"];
                }).Acquire().content;
        }

        private static Future<NZResult> _EnablePush (string pushOption, bool enable, System.Action<NZResult> callback)
        {
            using (new Valrinor.Internal.Logger()) {
                return Internal.InterfaceBroker.RequestAsync(
                    "Valrinor://Push.enablePush",
                    () => new Dictionary<string, object> {
                        {"pushOption", pushOption},
                        {"enable", enable}
                    },
                    null,
                    callback
                );
            }
        }

        public static NZResult EnablePush(string pushOption, bool enable)
        {
            // Passes no callback, so the result is only returned.
            return _EnablePush (pushOption, enable, null).Acquire ();
        }

        public static void EnablePush(string pushOption, bool enable, System.Action<NZResult> callback)
        {
			Async.RunAsync (() => _EnablePush (pushOption, enable, callback));
        }
    }
}
