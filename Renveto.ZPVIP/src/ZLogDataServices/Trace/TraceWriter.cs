/*
 * Formats each trace message with ToStringMsg and stores the string as a new trace table row with
 * the current user's UID and state 0, the state the trace uploader treats as not yet uploaded.
 */
using Renveto.DataServices.Core.Entity;
using Renveto.DataServices.Core.Workers;
using Renveto.ZPVIP.Commons.Passport;

namespace Renveto.ZPVIP.ZLogDataServices.Trace
{
    public class TraceWriter : ZLogBaseWriter
    {
        protected override string FormatMsg(ZLogMessage message)
        {
            return message.Message.ToStringMsg();
        }

        protected override void WriteLogStr(string log)
        {
            //写入数据库
            ZPTraceDBModel dbTrace = new ZPTraceDBModel();
            dbTrace.uid = UserManager.Passport.UID;
            dbTrace.JsonString = log;
            dbTrace.state = 0;
            DBTraceProxy<ZPTraceDBModel> dbProxy = new DBTraceProxy<ZPTraceDBModel>();
            dbProxy.InsertItem(dbTrace);
        }
    }
}
