/*
 * Uploads one zipped log bundle to object storage and then reports its URL to the logger service.
 * DoUpload first asks for an upload token. Files up to 4 MB go up in a single request; larger
 * files use an init call, sequential slice uploads and a finish call. After the upload,
 * UploadWosFileMessage posts the file URL, and only its success reaches IUploadResult.OnSucceed.
 * Each stage retries once under its own counter; a stage that gives up calls retryIfNeeded, which
 * reruns the whole DoUpload once before reporting OnFailure.
 */
using System;
using Renveto.DataServices.Core.Interfaces;
using Renveto.ZPVIP.ServerApi;
using ZENLELIA.Windows.ServerApi;
using Renveto.DataServices.Core.Entity;
using Renveto.DataServices.Core;
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.Commons.ZLog;

namespace Renveto.ZPVIP.ZLogDataServices.ConsoleLog
{
    public class LogUploader : IZLogUploader
    {
        private delegate void WosFileMsgUploadSuccess();
        private delegate void WosFileMsgUploadFailed(Exception exception);

        private delegate void LargeUploadSuccess(WosFinishData data);
        private delegate void LargeUploadFailed(Exception exception);
        private delegate void LargeUploadFinishSuccess(WosFinishData data);
        private delegate void LargeUploadFinishFailed(Exception exception);

        public void DoUpload(LogFileDesc desc, IUploadResult result)
        {
            var uid = ZLogUtils.GetUIDOrLastUID();
            var userId = "1";
            var bucket = ZLogGlobal.WosBucketName;
            var filename = desc.FileName;
            var appId = "YOUR_APP_ID";
            var expire = ZLogGlobal.WosTokenExpire;

            bool useDebugHost = ZLogConfig.UseDebugWosHost;
            // The host is kept in a field because the slice, finish and small-file URLs are built
            // from it later, inside callbacks.
            host = useDebugHost ? "wos-debug.example" : "wos.example";


            // The per-stage counters restart on every DoUpload, including the rerun started by
            // retryIfNeeded; RetryTimes is not reset here, and that is what limits the
            // whole-upload rerun to one.
            this.LargeFileRetryTimes = 0;
            this.LargeFileEndRetryTimes = 0;
            this.WosFileMsgUploadRetryTimes = 0;

            // content.Data.data from this token reply is passed as the authorization to every
            // later storage request.
            RestTask<WosTokenData> task = new WosTokenRestTask("https://" + ZLogGlobal.TraceReleaseUploadHost + "/zenlelia/logger/api/common", "wos.pcgettoken", uid, userId);
            task.Param("bucket", bucket)
                .Param("uid", uid)
                .Param("filename", filename)
                .Param("appid", appId)
                .Param("expire", expire)
                .OnSuccess(content =>
                {
                    // The threshold is 1024*1024*4 = 4194304 bytes; a zip of exactly that size
                    // still takes the single-request path.
                    if (desc.FileSize <= 1024 * 1024 * 4)
                    {
                        new WosRestTask("https://" + this.host + "/YOUR_APP_ID/zlogzpvip/" + desc.FileName, this.host, content.Data.data, desc.FilePath)
                        .OnSuccess(resultContent =>
                        {
                            WosFileMsgUploadSuccess success = ()=> {
                                // Clearing RetryTimes gives the next DoUpload on this instance its
                                // own rerun.
                                RetryTimes = 0;
                                result.OnSucceed(desc);
                            };
                            WosFileMsgUploadFailed failed = (Exception exception) =>
                            {
                                retryIfNeeded(desc, result, exception);
                            };
                            UploadWosFileMessage(uid, resultContent.Data.url, success, failed);

                        })
                        .OnFail(
                            exception => {
                                ZLogDebuger.WriteLine("LogUploader", "small file upload failed!" + exception.Message);
                                retryIfNeeded(desc, result, exception);
                            }
                        )
                        .Exec();
                    }
                    else
                    {
                        // The init reply supplies the session id and the slice size, as a string,
                        // used by every slice and by the finish call.
                        RestTask<WosInitData> initTask = new WosLargeFileInitTask("https://" + this.host + "/YOUR_APP_ID/zlogzpvip/" + desc.FileName, host, content.Data.data, desc.FileSize);
                        initTask.OnSuccess(resultContent =>
                        {
                                var session = resultContent.Data.session;
                                var sliceSize = resultContent.Data.slice_size;

                                // Slices start at offset 0, and LargeFileUpload advances the
                                // offset itself.
                                var offset = 0;
                                LargeUploadSuccess success = (WosFinishData data) =>
                                {
                                    ZLogDebuger.WriteLine("LogUploader", "all success");
                                    WosFileMsgUploadSuccess successFinish = () => {
                                        RetryTimes = 0;
                                        result.OnSucceed(desc);
                                    };
                                    WosFileMsgUploadFailed failedFinish = (Exception exception) =>
                                    {
                                        retryIfNeeded(desc, result, exception);
                                    };
                                    UploadWosFileMessage(uid, data.url, successFinish, failedFinish);
                                };
                                LargeUploadFailed failed = (Exception exception) =>
                                {
                                    retryIfNeeded(desc, result, exception);
                                };
                                LargeFileUpload(session, sliceSize, offset, desc, content.Data.data, success, failed);
                            })
                        .OnFail(exception =>
                            {
                                retryIfNeeded(desc, result, exception);
                            })
                        .Exec();

                    }

                })
                .OnFail(exception =>
                {
                    ZLogDebuger.WriteLine("LogUploader", "token failed" + exception.Message);
                    retryIfNeeded(desc, result, exception);
                })
                .Exec();
        }

        /// <summary>
        /// Uploads one slice at offset and, on success, calls itself with offset + sliceSize until
        /// the offset reaches FileSize, then commits. For example, a 10000000-byte file with slice
        /// size 4194304 sends offsets 0, 4194304 and 8388608; the next sum, 12582912, is not below
        /// the size, so the finish call follows.
        /// </summary>
        private void LargeFileUpload(string session, string sliceSize, long offset, LogFileDesc desc, string authorization, LargeUploadSuccess success, LargeUploadFailed failed)
        {
            RestTask<WosLargeUploadData> uploadTask = new WosLargeFileUploadTask("https://"+ this.host + "/YOUR_APP_ID/zlogzpvip/" + desc.FileName, host, authorization, desc.FilePath, desc.FileName, session, offset);
            uploadTask.OnSuccess(uploadResultContent =>
            {
                    // sliceSize is parsed again for every slice.
                    offset = offset + int.Parse(sliceSize);
                    if (offset < desc.FileSize)
                    {
                        LargeFileUpload(session, sliceSize, offset, desc, authorization, success, failed);
                    }
                    else
                    {
                        LargeUploadFinishSuccess successUploadFinish = (data) =>
                        {
                            success.Invoke(data);
                        };
                        LargeUploadFinishFailed failedUploadFinish = (exception) =>
                        {
                            failed.Invoke(exception);
                        };
                        LargeFileUploadFinish(session, desc, authorization, successUploadFinish, failedUploadFinish);
                    }

                })
                .OnFail(
                exception =>
                {
                    // The first slice failure restarts the upload from offset 0, not from the
                    // failed offset. The counter covers every slice of this upload, so any later
                    // slice failure goes straight to failed.
                    if (LargeFileRetryTimes == 0)//第一次失败
                    {
                        LargeFileUpload(session, sliceSize, 0, desc, authorization, success, failed);
                        LargeFileRetryTimes = LargeFileRetryTimes + 1;
                    }
                    else
                    {
                        failed.Invoke(exception);
                    }
                })
                .Exec();
        }

        /// <summary>
        /// Commits the sliced session. On a failure it repeats the same call once, guarded by
        /// LargeFileEndRetryTimes, before invoking failed; on success the finish data, including
        /// the URL, goes to success.
        /// </summary>
        private void LargeFileUploadFinish(string session, LogFileDesc desc, string authorization, LargeUploadFinishSuccess success, LargeUploadFinishFailed failed)
        {
            RestTask<WosFinishData> uploadFinishTask = new WosLargeFileFinishTask("https://" + this.host + "/YOUR_APP_ID/zlogzpvip/" + desc.FileName, host, authorization, desc.FileSize, session);
            uploadFinishTask.OnSuccess(uploadFinishResult =>
            {
                success.Invoke(uploadFinishResult.Data);
            })
            .OnFail(
            exception =>
            {
                if (LargeFileEndRetryTimes == 0)//第一次失败
                {
                    LargeFileUploadFinish(session, desc, authorization, success, failed);
                    LargeFileEndRetryTimes = LargeFileEndRetryTimes + 1;
                }
                else
                {
                    failed.Invoke(exception);
                }
            })
            .Exec();
        }

        /// <summary>
        /// Reports the uploaded file's URL with device and app details; url and accessUrl carry the
        /// same value, and clientDate is the local date as yyyyMMdd.
        /// </summary>
        private void UploadWosFileMessage(string uid, string logFileUrl, WosFileMsgUploadSuccess success, WosFileMsgUploadFailed failed)
        {
            var userId = "1";
            var clientDate = DateTime.Now.ToString("yyyyMMdd");
            RestTask<WosFileMsgData> msgTask = new WosFileMsgTask("https://" + ZLogGlobal.TraceReleaseUploadHost + "/zenlelia/logger/api/common", "pcclient.generallog", uid, userId);
            msgTask.Param("uid", uid)
                .Param("os", ZLogGlobal.WosFileMsgOs)
                .Param("osv", Utils.Utils.GetOSVersion())
                .Param("rom", "")
                .Param("appversion", Utils.Utils.GetAppVersion())
                .Param("appversioncode", "")
                .Param("deviceId", "123")
                .Param("lat", "")
                .Param("lon", "")
                .Param("mac", "")
                .Param("clientDate", clientDate)
                .Param("nettype", "")
                .Param("channel", "")
                .Param("url", logFileUrl)
                .Param("accessUrl", logFileUrl)
                .Param("ttl", 12345)
                .OnSuccess(content =>
                {
                    success.Invoke();
                }
                ).OnFail(exception =>
                {
                    // Retries once with the same arguments. The counter lasts for the whole
                    // DoUpload, so a second message failure in this upload goes straight to
                    // failed.
                    if (WosFileMsgUploadRetryTimes == 0)//第一次失败
                    {
                        UploadWosFileMessage(uid, logFileUrl, success, failed);
                        WosFileMsgUploadRetryTimes = WosFileMsgUploadRetryTimes + 1;
                    }
                    else
                    {
                        failed.Invoke(exception);
                    }

                }).Exec();
        }
        /// <summary>
        /// Whole-upload retry. The first failure sets RetryTimes to 1 and reruns DoUpload with the
        /// same desc from the token step. A failure during that rerun finds 1, clears it, and
        /// reports OnFailure with that exception's message.
        /// </summary>
        private void retryIfNeeded(LogFileDesc desc, IUploadResult result, Exception exception)
        {
            if (RetryTimes == 0)
            {
                RetryTimes = RetryTimes + 1;
                DoUpload(desc, result);
            }
            else
            {
                RetryTimes = 0;
                result.OnFailure(desc, exception.Message);
            }
        }
        /// <summary>
        /// Each stage counter allows one retry per DoUpload and is cleared at its start.
        /// </summary>
        private int LargeFileRetryTimes;
        private int LargeFileEndRetryTimes;
        private int WosFileMsgUploadRetryTimes;
        /// <summary>
        /// Counts whole-upload reruns; it is cleared on final success and on final failure.
        /// </summary>
        private int RetryTimes;
        /// <summary>
        /// The storage host chosen in DoUpload and read by the later stage methods.
        /// </summary>
        private string host;

    }
}
