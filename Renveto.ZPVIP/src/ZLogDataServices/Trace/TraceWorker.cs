/*
 * Ties the trace data service to the ZLog worker framework. Init creates the trace table and
 * resets the trace rows. Each upload request is turned into a LogFileDesc that carries the
 * upload-all flag and is handed to the context's uploader. The outcome is only written to the
 * debug log.
 */
using Renveto.DataServices.Core.Entity;
using Renveto.DataServices.Core.Interfaces;
using Renveto.DataServices.Core.Workers;
using Renveto.ZPVIP.Commons.ZLog;
using Renveto.ZPVIP.DB;

namespace Renveto.ZPVIP.ZLogDataServices.Trace
{
    public class TraceWorker : ZLogBaseWorker
    {
        public TraceWorker(TraceWorkerContext context) : base(context)
        {
        }

        public override void Check()
        {

        }

        /// <summary>
        /// A fresh result object and desc are made per request, so no upload state is kept in the
        /// worker between calls.
        /// </summary>
        protected override void DoUpload(bool isUploadAll)
        {
            var result = new TraceUploadResult();
            LogFileDesc desc = new LogFileDesc();
            desc.IsTraceUploadAll = isUploadAll;
            Context.Uploader.DoUpload(desc, result);
        }

        /// <summary>
        /// 初始化DB表
        /// </summary>
        protected override void Init()
        {
            DBTraceProxy<ZPTraceDBModel> dbtraceProxy = new DBTraceProxy<ZPTraceDBModel>();
            dbtraceProxy.CreateTable(typeof(ZPTraceDBModel));
            dbtraceProxy.ResetAllTraceDBModels();//app启动时将upload状态的trace日志重置为0
        }
        /// <summary>
        /// Only logs; rows that failed to upload are reset by the uploader itself, not here.
        /// </summary>
        public class TraceUploadResult : IUploadResult
        {
            public void OnFailure(LogFileDesc desc, string errMsg)
            {
                ZLogDebuger.WriteLine("TraceWorker", "Trace upload failed!!!" + errMsg, null);
            }

            public void OnSucceed(LogFileDesc desc)
            {
                ZLogDebuger.WriteLine("TraceWorker", "Trace upload success!!!", null);
            }
        }
    }
}
