/*
 * Converts between DateTime and milliseconds since the Unix epoch in UTC.
 */
using System;

namespace WChatSDKLib.IM.Utils
{
    public static class TimeUtils
    {
        private static readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static long CurrentTimeMillis()
        {
            return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
        }

        public static DateTime From(long curMillis)
        {
            var time = Jan1st1970;
            time = time.Add(new TimeSpan(curMillis * TimeSpan.TicksPerMillisecond));
            // The result is shifted to the machine's local time zone; 1000 maps to one second
            // after the epoch.
            return time.ToLocalTime();
        }
    }
}
