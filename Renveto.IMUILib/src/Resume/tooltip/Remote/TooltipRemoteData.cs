/*
 * Fetches the tooltip header data for one user and makes sure a font file is on disk before
 * reporting it. GetToolTipData posts a TooltipTask and reduces the first reply entry to a
 * TooltipBean. When the server's font key equals the caller's and key.ttf already exists, it
 * reports at once. Otherwise it downloads the font named by the reply's URL on a pool thread,
 * stores the new key in FonkeyStorage, and reports afterwards. Each explicit failure report uses
 * status 101.
 */
using Renveto.IMUILib.Resume.Task;
using Renveto.IMUILib.Resume.Utils;
using Renveto.ZPVIP.Protocol.ZLog;
using System;
using System.IO;
using ZENLELIA.Windows.ServerApi;

namespace Renveto.IMUILib.Resume.tooltip.Remote
{
    class TooltipRemoteData
    {
        private static string TAG = "TooltipRemoteData";
        private static readonly object syncLocker = new object();
        private static TooltipRemoteData _instance = null;

        private TooltipRemoteData()
        {
        }

        /// <summary>
        /// Same check as in FontLib: the name must be non-empty, not "." or "..", and free of
        /// invalid file-name characters.
        /// </summary>
        private static bool IsPlainFileName(string name)
        {
            return !string.IsNullOrEmpty(name) && name != "." && name != ".."
                   && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// Double-checked locking, so at most one instance is built even when several threads call
        /// this at the same time.
        /// </summary>
        public static TooltipRemoteData Instance()
        {
            if (_instance == null)
            {
                lock (syncLocker)
                {
                    if (_instance == null)
                        _instance = new TooltipRemoteData();
                }
            }

            return _instance;
        }


        public void GetToolTipData(string cuserId, string fontKey, ILoadTooltipDataCallback callback)
        {
            try
            {
                Renveto.ZPVIP.Protocol.ZLog.Log.Debug("cuid：" + cuserId, TAG);
                Renveto.ZPVIP.Protocol.ZLog.Log.Debug("fontKey：" + fontKey, TAG);
                // Results arrive through OnSuccess or OnFail. The surrounding catch only covers
                // exceptions thrown while the task is built or posted.
                new TooltipTask(cuserId, fontKey).OnSuccess(
                   content =>
                   {
                       var tooltipNetBean = content.Data;
                       var tooltip = new TooltipBean();
                       // A missing font key or URL, an empty list, or a first entry without
                       // resumeShow all count as no data. From here on only entry 0 is read.
                       if (tooltipNetBean.imDataList.Length == 0 || tooltipNetBean.fontKey == null ||
                           tooltipNetBean.fontUrl == null || tooltipNetBean.imDataList[0].resumeShow == null)
                       {
                           callback.OnDataNotAvailable(101, "没有该用户对话框数据");
                           return;
                       }
                       tooltip.fontKey = tooltipNetBean.fontKey;
                       tooltip.fontUrl = tooltipNetBean.fontUrl;
                       tooltip.education = tooltipNetBean.imDataList[0].resumeShow.education;
                       tooltip.ageText = tooltipNetBean.imDataList[0].resumeShow.ageText;
                       tooltip.sex = tooltipNetBean.imDataList[0].resumeShow.sex;
                       tooltip.confusedResumeId = tooltipNetBean.imDataList[0].resumeShow.confusedResumeId;
                       tooltip.trueName = tooltipNetBean.imDataList[0].resumeShow.trueName;
                       tooltip.hasResume = tooltipNetBean.imDataList[0].resumeShow.hasResume;
                       tooltip.ageText = tooltipNetBean.imDataList[0].resumeShow.ageText;
                       tooltip.workYear = tooltipNetBean.imDataList[0].resumeShow.workYear;
                       // infoTitle is null when either infoShow or its title is missing.
                       tooltip.infoTitle = tooltipNetBean.imDataList[0].infoShow == null ||
                                           tooltipNetBean.imDataList[0].infoShow.infoTitle == null
                           ? null
                           : tooltipNetBean.imDataList[0].infoShow.infoTitle;

                       Renveto.ZPVIP.Protocol.ZLog.Log.Debug("对话框头部数据成功:" + tooltip.fontKey, TAG);
                       string fontKeyOnline = tooltip.fontKey;
                       // fontKeyOnline cannot be null here because of the earlier check. Reuse
                       // needs the same key and an existing tooltip-folder file named key plus
                       // ".ttf"; if either fails, the font is downloaded.
                       if (fontKeyOnline.Equals(fontKey) &&
                           ZPEncryptUtil.FontIsExist(fontKey, ZPEncryptConfig.TIP_FONT_PATH))
                       {
                           ZPEncryptUtil.JointFontPath(fontKeyOnline, ZPEncryptConfig.TIP_FONT_PATH);
                           // fontPath receives the folder only, not the full file path.
                           tooltip.fontPath = ZPEncryptConfig.TIP_FONT_PATH;
                           callback.OnTooltipBeanLoaded(tooltip);
                       }
                       else
                       {
                           var fontLibUrl = tooltip.fontUrl;
                           // The file name is the text after the last slash of fontUrl, so a URL
                           // ending in /abc.ttf gives abc.ttf. With no slash, LastIndexOf returns
                           // -1 and the whole URL is used.
                           var fontLibName = fontLibUrl.Substring(fontLibUrl.LastIndexOf("/", StringComparison.Ordinal) + 1);
                           // The name is joined onto folder constants, so anything that is not a
                           // plain file name is refused before the download.
                           if (!IsPlainFileName(fontLibName))
                           {
                               callback.OnDataNotAvailable(101, TAG + "下载新的字体库失败");
                               return;
                           }
                           var savePath = ZPEncryptConfig.TIP_FONT_PATH + fontLibName;
                           var copyPath = ZPEncryptConfig.RESUME_FONT_PATH + fontLibName;
                           // The download runs on a pool thread, so the callback for this branch
                           // is invoked on that thread.
                           System.Threading.Tasks.Task.Run(() =>
                           {
                               bool result = FontLib.DownloadFontLibFile(fontLibUrl, savePath, copyPath);
                               if (result)
                               {
                                   Renveto.ZPVIP.Protocol.ZLog.Log.Debug("下载字体库成功", TAG);
                                   // The key is recorded only after the file has been saved.
                                   FonkeyStorage.Instance().SetFontkey(tooltip.fontKey);
                                   tooltip.fontPath = ZPEncryptConfig.TIP_FONT_PATH;
                                   callback.OnTooltipBeanLoaded(tooltip);
                               }else
                               {
                                   callback.OnDataNotAvailable(101, TAG + "下载新的字体库失败");
                               }
                               
                           });
                       }
                   }).OnFail(exception =>
                {
                    Renveto.ZPVIP.Protocol.ZLog.Log.Debug("请求对话框头部数据失败:" + exception.Message, TAG);
                    callback.OnDataNotAvailable(101, exception.Message);
                }).ExecPost();
            }
            catch (Exception e)
            {
                callback.OnDataNotAvailable(101, "请求对话框数据异常：" + e);
            }
        }
    }
}
