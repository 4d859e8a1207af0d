/*
 * Converts between DateTime and UTC milliseconds since the Unix epoch; From returns local time, so
 * From(0) is the epoch expressed in the local zone.
 */
using System;

namespace Renveto.DataServices.Core.Utils
{
    public sealed class TimeUtils
	{
		private static readonly DateTime Jan1st1970 = 
			new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static long CurrentTimeMillis()
		{
			return (long) (DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
		}

		public static DateTime From(long curMillis)
		{
			var time = Jan1st1970.Add(new TimeSpan(curMillis * TimeSpan.TicksPerMillisecond));
			return time.ToLocalTime();
		}
	}
}
