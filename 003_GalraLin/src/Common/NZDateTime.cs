using System;

namespace GalraLin.Common
{
    public static class NZDateTime
    {
        static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Milliseconds since the Unix epoch, the unit of the server's expiry times.
        /// </summary>
        public static long GetMilliSeconds(DateTime dateTime)
        {
            return (long)(dateTime.ToUniversalTime() - epoch).TotalMilliseconds;
        }
    }
}
