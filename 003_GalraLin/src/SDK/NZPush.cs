/*
 * Keeps on/off push switches per option in a static in-memory dictionary; nothing is sent to a
 * server, and the dictionary starts empty on each run.
 */
using System;
using System.Collections.Generic;
using GalraLin.Internal;

namespace GalraLin.SDK
{
    public class NZPush
    {
        private static Dictionary<string, bool> states = new Dictionary<string, bool>();

        [ResponseId("enable")]
        public static bool IsEnablePush(string pushOption)
        {
            // An option that was never set reads as false.
            if(!states.ContainsKey(pushOption))
            {
                return false;
            }

            return states[pushOption];
        }

        public static void EnablePush(string pushOption, bool enable, Action<NZResult> callback)
        {
            states[pushOption] = enable;
            // Success is reported at once, with no request made.
            callback?.Invoke(new NZResult(NZResult.NZResultCode.Success));
        }

    }
}
