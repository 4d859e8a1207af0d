using System;
using Renveto.ZPVIP.ZLogDataServices;

namespace Renveto.ZPVIP.Router.Handler
{
    /// <summary>
    /// zpvip://zlog/uploadLog: uploads the log files of the last 7 days.
    /// </summary>
    public class UploadLogHandler : IRouterHandler
    {
        public bool Handler(RouterSchemeVO schemeVO, Object Context)
        {
            ZPLog.upload(true);
            return true;
        }
    }
}
