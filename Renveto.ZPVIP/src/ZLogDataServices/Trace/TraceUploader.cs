/*
 * Batches trace rows from the trace table into one encrypted upload. Each DoUpload call counts a
 * check and reads the rows in state 0. It sends only when enough rows are waiting, enough checks
 * have passed, or the caller asks to upload all. Sent rows are marked state 1 before the request
 * goes out. On success they are deleted; on failure they go back to state 0, so a later call picks
 * them up again. The check counter restarts after each send and whenever a due send finds nothing
 * to send.
 */
using Renveto.DataServices.Core.Entity;
using Renveto.DataServices.Core.Interfaces;
using Renveto.ZPVIP.Commons.Passport;
using Renveto.ZPVIP.Commons.TCLog;
using Renveto.ZPVIP.Commons.ZLog;
using Renveto.ZPVIP.ServerApi;
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.ZLogDataServices;
using ZENLELIA.Windows.ServerApi;

namespace Renveto.ZPVIP.ZLogDataServices.Trace
{
    public class TraceUploader : IZLogUploader
    {
        /// <summary>
        /// 每20秒调用一次DoUpload，20*20 = 400s 上传一次日志
        /// </summary>
        int FileUploadCheckTimes = 0;
        public void DoUpload(LogFileDesc desc, IUploadResult result)
        {
            FileUploadCheckTimes++;
            DBTraceProxy<ZPTraceDBModel> dbProxy = new DBTraceProxy<ZPTraceDBModel>();
            var logList = dbProxy.GetTraceDBModels(0);//获取未上传的日志
            string uploadHost = ZLogConfig.TraceUseDebugHost ? ZLogGlobal.TraceDebugUploadHost : ZLogGlobal.TraceReleaseUploadHost;
            if (logList.Count >= ZLogGlobal.TraceMinCount || FileUploadCheckTimes >= ZLogGlobal.TraceMaxTimes || desc.IsTraceUploadAll)
            {
                // Caps the batch, e.g. 250 waiting rows with a TraceMaxCount of 100 give
                // uploadCount 100, and the other 150 wait for a later call.
                int uploadCount = logList.Count > ZLogGlobal.TraceMaxCount ? ZLogGlobal.TraceMaxCount : logList.Count;
                if (uploadCount <= 0)
                {
                    // Resetting here stops the check count alone from firing a due send on every
                    // call while the table is empty.
                    FileUploadCheckTimes = 0;
                    return;
                }
                // Takes the first rows in the order GetTraceDBModels returned them.
                var uploadList = logList.GetRange(0, uploadCount);
                //将原始数据合并成一个字符串，并加密后上传
                string logStr = "";
                foreach (var item in uploadList)
                {
                    logStr += item.JsonString + ",";
                }
                // Turns items like {"a":1} and {"b":2} into [{"a":1},{"b":2}]; uploadCount is
                // above 0 here, so at least one comma is always trimmed.
                if (logStr.EndsWith(","))
                {
                    logStr = logStr.Remove(logStr.Length - 1);
                }
                logStr = "[" + logStr + "]";
                logStr = Encryption.AesEncrypt(logStr, ZLogGlobal.TraceAesKey);
                // Marking rows 1 before Exec keeps the next DoUpload's state-0 query from picking
                // the same rows again while this request is in flight.
                foreach (var item in uploadList)
                {
                    item.state = 1;
                    dbProxy.UpdateItem(item);
                }
                string targetUid = UserManager.Passport.UID;
                string index = ZLogGlobal.Index;
                var task = new TraceRestTask("https://" + uploadHost + "/zenlelia/logger/api/post_log/common", "pc_clientlog.uploadstr", targetUid, index)
                    .Param("index", index)
                    .Param("logStr", logStr)
                    .Param("targetUid", targetUid);
                task
                    .OnSuccess(content =>
                          {
                              foreach (var item in uploadList)
                              {
                                  DBTraceProxy<ZPTraceDBModel> db = new DBTraceProxy<ZPTraceDBModel>();
                                  db.DeleteableItem(item);
                              }
                              result.OnSucceed(desc);
                          })
                    .OnFail(ex =>
                    {
                        foreach (var item in uploadList)
                        {
                            // Back to 0 so the rows count as unsent again and join the next batch.
                            item.state = 0;
                            DBTraceProxy<ZPTraceDBModel> db = new DBTraceProxy<ZPTraceDBModel>();
                            db.UpdateItem(item);
                        }
                        result.OnFailure(desc, ex.Message);
                    })
                    .Exec();
                // The counter restarts as soon as the request is started, without waiting for its
                // result.
                FileUploadCheckTimes = 0;
            }
        }

    }
}
