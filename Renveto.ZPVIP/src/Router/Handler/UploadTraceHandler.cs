using System;
using Renveto.DataServices.Core;
using Renveto.DataServices.Core.Interfaces;
using Renveto.ZPVIP.ZLogDataServices.Trace;

namespace Renveto.ZPVIP.Router.Handler
{
    /// <summary>
    /// zpvip://zlog/uploadTrace: uploads the pending traces now.
    /// </summary>
    public class UploadTraceHandler : IRouterHandler
    {
        public bool Handler(RouterSchemeVO schemeVO, Object Context)
        {
            ZLog.upload(typeof(TraceWorker).FullName, ZLogUploadType.UPLOAD_ALL);
            return true;
        }
    }
}
