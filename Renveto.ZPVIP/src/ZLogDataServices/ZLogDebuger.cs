/*
 * Receives ZLog's own debug, error and warn callbacks, set in ZLogInitialiser. Each is passed with
 * a one-letter priority (D, E or W) to WriteLine, which formats it as [priority][tag][message].
 */
using Renveto.DataServices.Core.Interfaces;

namespace Renveto.ZPVIP.ZLogDataServices
{
    public class ZLogDebuger : IZLogDebug
    {
        public void OnDebug(string tag, string msg)
        {
            Print("D", tag, msg);
        }

        public void OnError(string tag, string msg)
        {
            Print("E", tag, msg);
        }

        public void OnWarn(string tag, string msg)
        {
            Print("W", tag, msg);
        }

        public static void WriteLine(string tag, string msg, string pri = null)
        {
            if (pri == null)
            {
                pri = "D";
            }
            var log = string.Format("[{0}][{1}][{2}]", pri, tag, msg);
        }

        private void Print(string pri, string tag, string msg)
        {
            WriteLine(tag, msg, pri);
        }
    }
}
