using System;

namespace Renveto.ZPVIP.Utils
{
    public static class DateUtil
    {
        private static readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static long CurrentTimeMillis()
        {
            return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
        }

        /// <summary>
        /// Unix time in seconds.
        /// </summary>
        public static long GetTimeStamp()
        {
            return (long)(DateTime.UtcNow - Jan1st1970).TotalSeconds;
        }

        public static DateTime From(long curMillis)
        {
            return Jan1st1970.AddMilliseconds(curMillis).ToLocalTime();
        }

        private static DateTime From(long timestamp, bool isMillis)
        {
            return From(isMillis ? timestamp : timestamp * 1000);
        }

        /// <summary>
        /// Today HH:mm, yesterday 昨天, this year MM-dd, else yyyy-MM-dd.
        /// </summary>
        public static string FormatConversationDate(long timestamp, bool isMillis)
        {
            var time = From(timestamp, isMillis);
            var today = DateTime.Now.Date;
            if (time.Date == today)
            {
                return time.ToString("HH:mm");
            }
            if (time.Date == today.AddDays(-1))
            {
                return "昨天";
            }
            return time.ToString(time.Year == today.Year ? "MM-dd" : "yyyy-MM-dd");
        }

        public static string FormatConversationFullDate(long timestamp, bool isMillis)
        {
            var time = From(timestamp, isMillis);
            var prefix = FormatConversationDate(timestamp, isMillis);
            return time.Date == DateTime.Now.Date ? prefix : prefix + " " + time.ToString("HH:mm");
        }
    }
}
