/*
 * Formats a time as HH:mm when its year, month and day match the current local date, and as MM/dd
 * otherwise, so dates from other years show no year.
 */
namespace Renveto.IMUILib.ImSdk.Utils
{
    using System;

    public static class TimeFormatUtils
    {
        public static string FormatTime(DateTime time)
        {
            var longDate = time.ToString("yyyy-MM-dd");
            var nowDate = DateTime.Now.ToString("yyyy-MM-dd");
            if (longDate == nowDate)
            {
                return time.ToString("HH:mm");
            }

            return time.ToString("MM/dd");
        }
    }
}
