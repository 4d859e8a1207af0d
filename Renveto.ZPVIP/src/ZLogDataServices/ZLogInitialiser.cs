/*
 * Sets up the ZLog singleton. One log worker and a list holding one trace worker are each built
 * from an uploader, a writer and a config wrapped in a context. They are passed with an AppEnv to
 * ZLog.Instance.Init, and ZLogDebuger then receives ZLog's own messages. AppInitialization calls
 * this first at startup.
 */
using System.Collections.Generic;
using Renveto.DataServices.Core;
using Renveto.DataServices.Core.Interfaces;
using Renveto.DataServices.Core.Workers;
using Renveto.ZPVIP.ZLogDataServices.ConsoleLog;
using Renveto.ZPVIP.ZLogDataServices.Trace;

namespace Renveto.ZPVIP.ZLogDataServices
{
    /// <summary>
    /// init logger
    /// 每个数据服务方需要实现: IZLogAppEnv、ZLogBaseUploader、ZLogBaseWriter、ZLogWorkerConfig、ZLogBaseWorker
    /// </summary>
    public sealed class ZLogInitialiser
    {
        public static void Init()
        {
            // 日志
            ZLogBaseWorker logWorker = new LogWorker(
                new LogWorkerContext(new LogUploader(),
                    new LogWriter(),
                    new LogWorkerConfig()));

            // 埋点
            List<ZLogBaseWorker> traceWorkers = new List<ZLogBaseWorker>();
            ZLogBaseWorker traceWorker = new TraceWorker(
                new TraceWorkerContext(new TraceUploader(),
                    new TraceWriter(),
                    new TraceWorkerConfig()));
            traceWorkers.Add(traceWorker);

            ZLog.Instance.Init(new AppEnv(), logWorker, traceWorkers);
            ZLog.Instance.Debugger = new ZLogDebuger();
        }
    }
}
