/*
 * Names this worker configuration "log".
 */
using Renveto.DataServices.Core.Workers;

namespace Renveto.ZPVIP.ZLogDataServices.ConsoleLog
{
    public class LogWorkerConfig : ZLogBaseWorkerConfig
    {
        public override string GetWorkerName()
        {
            return "log";
        }
    }
}
