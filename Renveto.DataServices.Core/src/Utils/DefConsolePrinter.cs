/*
 * Default console printer that ZLog.ConsolePrinter returns when none is set; every OnPrint
 * overload has an empty body, so any output sent here is dropped.
 */
using Renveto.DataServices.Core.Entity;
using Renveto.DataServices.Core.Interfaces;

namespace Renveto.DataServices.Core.Utils
{
    public class DefConsolePrinter : IConsolePrinter
    {
        /// <summary>
        /// Shared instance; the class holds no state.
        /// </summary>
        public static readonly DefConsolePrinter Def = new DefConsolePrinter();


        public void OnPrint(ZLogMessage message)
        {
        }

        public void OnPrint(ZLogPriority priority, string tag, IMessage msg)
        {
        }

        public void OnPrint(ZLogPriority priority, string tag, string msg)
        {
        }


        private static void Log2Console(ZLogPriority priority, long time, int pid, int tid, string tag, string msg)
        {
            
        }
    }
}
