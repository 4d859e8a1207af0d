/*
 * Gives the trace worker configuration the worker name "trace".
 */
using Renveto.DataServices.Core.Workers;

namespace Renveto.ZPVIP.ZLogDataServices.Trace
{
    public class TraceWorkerConfig : ZLogBaseWorkerConfig
    {
        public override string GetWorkerName()
        {
            return "trace";
        }
    }
}
