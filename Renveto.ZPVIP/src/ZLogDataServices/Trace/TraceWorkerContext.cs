namespace Renveto.ZPVIP.ZLogDataServices.Trace
{
    /// <summary>
    /// 上下文
    /// </summary>
    public class TraceWorkerContext : Renveto.DataServices.Core.Workers.ZLogBaseWorkerContext
    {
        public TraceWorkerContext(TraceUploader uploader, TraceWriter writer, TraceWorkerConfig config)
            :base(uploader,writer,config)
        {

        }
    }
}
