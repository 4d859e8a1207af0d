/*
 * Singleton that fetches a resume over HTTP GET and makes sure the font file it names is on disk
 * before handing it over. A successful response whose fontKey equals the caller's key, and whose
 * font file exists, is returned at once with fontPath set. Otherwise the font is downloaded on a
 * background task, the new key is stored and the resume is returned afterwards. Expired tokens,
 * other server codes, parse errors and request failures all end in OnDataNotAvailable.
 * Secret-number requests are passed on to NumberRemoteDate.
 */
using System;
using Renveto.IMUILib.Resume.tooltip.Remote;
using Renveto.IMUILib.Resume.Utils;

using Renveto.ZPVIP.Protocol;
using Renveto.ZPVIP.Utils;

using Newtonsoft.Json;
using ZENLELIA.Windows.ServerApi;
using Renveto.IMUILib.Resume.Task;
using Renveto.ZPVIP.Commons;

using Renveto.ZPVIP.Picture.ZPImage.Utils;
using ZLog = Renveto.ZPVIP.Protocol.ZLog;

namespace Renveto.IMUILib.Resume.Resume.Remote
{
    internal class ResumeRemoteData
    {
        private static string TAG = "ResumeRemoteData";
        private static ResumeRemoteData _instance = null;
        private static readonly object syncLocker = new object();

        private ResumeRemoteData()
        {
        }

        /// <summary>
        /// Double-checked locking, as in the local data singleton: only the first caller that gets
        /// the lock creates the instance.
        /// </summary>
        public static ResumeRemoteData Instance()
        {
            if (_instance == null)
            {
                lock (syncLocker)
                {
                    if (_instance == null)
                    {
                        _instance = new ResumeRemoteData();
                    }
                }
            }

            return _instance;
        }

        public void GetResumeData(string resumeId, string fontKey, ILoadResumeDataCallback callback)
        {
            new ResumeTask(resumeId, fontKey).OnSuccess((content) =>
            {
                ZLog.Log.Debug("请求简历数据成功", TAG);
                string result = content.Data;
                // The try also covers the callback on the cached-font path and the start of a
                // download, so a null data or fontUrl, or an exception thrown by the callback, is
                // reported as RESUME_DEFAULT_FAIL.
                try
                {
                    ResumeNetBean netBean = JsonUtils.ToObject<ResumeNetBean>(result);
                    //token过期
                    if (netBean.code == 14000004)
                    {
                        callback.OnDataNotAvailable(netBean.code, netBean.message);
                        return;
                    }
                    if (netBean.code == ResumeCode.RESUME_SUCCEED)
                    {
                        ResumeBean resumeBean = netBean.data;
                        // Both tests must hold: an equal key whose file is missing from disk still
                        // triggers a download.
                        if (resumeBean.fontKey.Equals(fontKey) && ZPEncryptUtil.FontIsExist(fontKey, ZPEncryptConfig.RESUME_FONT_PATH))
                        {
                            ZLog.Log.Debug("字体库一样，使用当前字体库", TAG);
                            resumeBean.fontPath = ZPEncryptConfig.RESUME_FONT_PATH;
                            callback.OnResumeBeanLoaded(resumeBean);
                        }
                        else
                        {
                            // On this path the callback arrives later, from the download task, not
                            // from this handler.
                            DownloadNewFontLib(resumeBean, callback);
                        }
                    }
                    else
                    {
                        callback.OnDataNotAvailable(netBean.code, netBean.message);
                    }
                }
                catch (Exception e)
                {
                    ZLog.Log.Debug("请求简历数据操作失败", TAG);
                    callback.OnDataNotAvailable(ResumeCode.RESUME_DEFAULT_FAIL, e.Message);
                }
            }).OnFail((exception) =>
            {
                ZLog.Log.Debug("请求简历数据失败:" + exception.Message, TAG);
                callback.OnDataNotAvailable(ResumeCode.RESUME_DEFAULT_FAIL, exception.Message);
            }).ExecGet();
        }

        public void GetResumeNumberData(string resumeId, ILoadNumberDataCallback callback)
        {
            NumberRemoteDate.GetNumberData(resumeId, callback);
        }

        /// <summary>
        /// 字体库下载完成,重新保存新的字体库路径
        /// </summary>
        /// <param name="resumeBean"></param>
        /// <param name="callback"></param>
        private void DownloadNewFontLib(ResumeBean resumeBean, ILoadResumeDataCallback callback)
        {
            ZLog.Log.Debug("字体库不一样，从新下载字体库", TAG);

            string fontUrl = resumeBean.fontUrl;

            // The file name is the text after the last '/': ".../fonts/abc.ttf" gives "abc.ttf".
            // With no '/', LastIndexOf returns -1, so the whole URL is used.
            string lastName = fontUrl.Substring(fontUrl.LastIndexOf("/") + 1);

            string filePath = ZPEncryptConfig.RESUME_FONT_PATH + lastName;

            // The same file name is also written under the tip font folder, as the copy target.
            string copyPath = ZPEncryptConfig.TIP_FONT_PATH + lastName;

            // The download blocks, so it runs on the thread pool, and the callback below is
            // invoked from that thread.
            System.Threading.Tasks.Task.Run(() =>
            {
                bool result = FontLib.DownloadFontLibFile(fontUrl, filePath, copyPath);
                if (result)
                {
                    ZLog.Log.Debug("下载字体库成功", TAG);
                    //保存当前字体key
                    FonkeyStorage.Instance().SetFontkey(resumeBean.fontKey);
                    // fontPath holds the font folder, not the file path; consumers combine it with
                    // the key.
                    resumeBean.fontPath = ZPEncryptConfig.RESUME_FONT_PATH;
                    callback.OnResumeBeanLoaded(resumeBean);
                }
                else
                {
                    callback.OnDataNotAvailable(ResumeCode.RESUME_DEFAULT_FAIL, TAG + "下载新的字体库失败");
                }
            });
        }

    }
}
