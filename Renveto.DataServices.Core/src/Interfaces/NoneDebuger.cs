/*
 * Discards all diagnostic output; ZLog.Debugger returns the shared DefDebuger when no debugger is
 * assigned, so callers never need a null check.
 */
namespace Renveto.DataServices.Core.Interfaces
{
    public class NoneDebuger : IZLogDebug
    {
        public static readonly NoneDebuger DefDebuger = new NoneDebuger();

        public void OnDebug(string tag, string msg)
        {
            // do nothing
        }

        public void OnWarn(string tag, string msg)
        {
            // do nothing
        }

        public void OnError(string tag, string msg)
        {
            // do nothing
        }
    }
}
