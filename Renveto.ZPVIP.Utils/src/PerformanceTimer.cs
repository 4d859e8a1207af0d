using System.Collections.Generic;
using System.Diagnostics;

namespace Renveto.ZPVIP.Utils
{
    /// <summary>
    /// Elapsed milliseconds since Start(), overall or per key.
    /// </summary>
    public class PerformanceTimer
    {
        private long _start;
        private readonly Dictionary<string, long> _starts = new Dictionary<string, long>();

        public static bool QueryPerformanceCounter(out long ticks)
        {
            ticks = Stopwatch.GetTimestamp();
            return true;
        }

        public void Start()
        {
            QueryPerformanceCounter(out _start);
        }

        public void Start(string key, long ticks)
        {
            _starts[key ?? ""] = ticks;
        }

        public double Duration()
        {
            return ToMillis(_start);
        }

        public double Duration(string key)
        {
            return _starts.Remove(key ?? "", out long start) ? ToMillis(start) : 0;
        }

        private static double ToMillis(long start)
        {
            QueryPerformanceCounter(out long now);
            return (now - start) * 1000.0 / Stopwatch.Frequency;
        }
    }
}
