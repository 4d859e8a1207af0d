/*
 * Declares log priorities in ascending order from NONE to FATAL, and a Name extension that maps
 * each one to a one-letter code, so WARNING becomes "W".
 */
namespace Renveto.DataServices.Core.Interfaces
{
    public enum ZLogPriority
    {
        NONE,
        VERBOSE,
        DEBUG,
        INFO,
        WARNING,
        ERROR,
        FATAL
    }

    public static class ZLogPriorityHelper
    {
        public static string Name(this ZLogPriority priority)
        {
            switch (priority)
            {
                case ZLogPriority.NONE:
                    return "N";
                case ZLogPriority.VERBOSE:
                    return "V";
                case ZLogPriority.DEBUG:
                    return "D";
                case ZLogPriority.INFO:
                    return "I";
                case ZLogPriority.WARNING:
                    return "W";
                case ZLogPriority.ERROR:
                    return "E";
                case ZLogPriority.FATAL:
                    return "F";
                // Reached only for values cast from integers outside 0 to 6, such as
                // (ZLogPriority)9.
                default:
                    return "UnKnown";
            }
        }
    }
}
