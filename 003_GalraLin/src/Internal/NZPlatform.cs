/*
 * Static hook points: a shared string plus settable delegates for plain, debug, warning, error and
 * exception log output; this class neither assigns nor invokes them.
 */
using System;

using GalraLin.Common;

namespace GalraLin.Internal
{
    public class NZPlatform
    {
        public static string SharedData { get; set; }
        
        public static Action<string> LogOutput { get; set; }
        public static Action<string> LogDebug { get; set; }
        public static Action<string> LogWarning { get; set; }
        public static Action<string> LogError { get; set; }
        public static Action<Exception> LogException { get; set; }
    }
}
