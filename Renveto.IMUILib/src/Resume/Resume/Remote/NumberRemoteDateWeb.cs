/*
 * Serves a secret-number request from an H5 page. It reads rid and platform from the JavaScript
 * arguments and ignores the call unless the URI scheme is "zpvip" and both values are present. It
 * then runs ResumeNumberTask, and the server code decides the outcome: 1000 adds the payload to
 * the reply, and the other codes it checks show a dialog or toast on the UI thread. After a
 * successful request the page is called back with code and message, whatever the code. A failed
 * request only shows a toast and gives the page no callback.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renveto.IMUILib.Resume.Task;
using Renveto.ZPVIP.Commons;
using Renveto.ZPVIP.Picture.ZPImage.Utils;
using ZENLELIA.Windows.ServerApi;
using Renveto.IMUILib.Resume.Utils;
using Renveto.ZPVIP.Protocol;
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.UserControls;
using Renveto.ZPVIP.Web.Handler;
using ZLog = Renveto.ZPVIP.Protocol.ZLog;

namespace Renveto.IMUILib.Resume.Resume.Remote
{
    ///密号请求
    public class NumBerRemoteDateWeb
    {
        private static string TAG = "NumBerRemoteDateWeb";

        public static void GetNumberDataForH5(Uri uri, JObject args, JavaScriptAction jsAction)
        {
            // Value<string> yields null for a missing key, which the guard below treats as an
            // invalid call.
            string rid = args.Value<string>("rid");
            string platform = args.Value<string>("platform");
            ZLog.Log.Debug("H5 RID：" + rid + "  H5 platform：" + platform, TAG);
            // Returning here leaves jsAction uncalled, so the page gets no answer for a malformed
            // request.
            if (uri == null || !"zpvip".Equals(uri.Scheme) || rid == null || platform == null)
            {
                return;
            }
            new ResumeNumberTask(rid, platform).OnSuccess((content) =>
            {
                NumberBean numberBean = JsonUtils.ToObject<NumberBean>(content.Data);
                JObject json = new JObject();
                json.Add("code", numberBean.Code);
                json.Add("message", numberBean.Message);
                if (numberBean.Code == 1000)
                {
                    ZLog.Log.Debug("H5 调用密号数据成功,状态码：" + numberBean.Code, TAG);
                    // Convert.ToString turns the deserialized payload into text, so a nested JSON
                    // payload reaches the page as a string.
                    if (numberBean.MObject != null)
                    {
                        json.Add("object", Convert.ToString(numberBean.MObject));
                    }
                }
                else if (numberBean.Code == 1002)
                {
                    ZLog.Log.Debug("H5 调用密号数据成功,该企业用户没有主叫号码,状态码：" + numberBean.Code, TAG);
                    // Dialogs and toasts are marshalled to the UI thread because they are UI
                    // controls and the success handler is not assumed to run there.
                    Renveto.ZPVIP.Utils.Utils.InvokeOnUIThread(() =>
                    {
                        ZLog.Log.Trace("resume_add_call_number", PopoutUtils.H5Buried, null, null, null, null, null);
                        MessageToastManager.ShowAlertMessageDialog("提示", "您暂无主叫号码，添加后才可获得通话密号哦", "添加主叫号码",
                            PopoutUtils.H5AddCallingAccount, true);
                    });
                }
                else if (numberBean.Code == 1003)
                {
                    ZLog.Log.Debug("H5 调用密号数据成功,保接通扣点失败,状态码：" + numberBean.Code, TAG);
                    // The rid is written to the static PopoutUtils.h5Rid before the dialog opens;
                    // each later 1003 response overwrites it.
                    PopoutUtils.h5Rid = rid;
                    Renveto.ZPVIP.Utils.Utils.InvokeOnUIThread(() =>
                    {
                        ZLog.Log.Trace("resume_keepon", PopoutUtils.H5Buried, null, null, null, null, null);
                        MessageToastManager.ShowMutiSelectAlertMessageDialog("提示", "线路忙，请稍后再试～ \r\n 若多次尝试失败，建议您到Example网页版查看该简历", "前往网页版", "稍后再试", PopoutUtils.H5ToResumeDetails, true);
                    });
                }
                else if (numberBean.Code == 1004 || numberBean.Code == 1005)
                {
                    ZLog.Log.Debug("请求失败，请稍后重新获取", TAG);
                    Renveto.ZPVIP.Utils.Utils.InvokeOnUIThread(() =>
                    {
                        MessageToastManager.ShowMessage("请求失败，请稍后重新获取");
                    });
                }
                else if (numberBean.Code == 1006 || numberBean.Code == 1007)
                {
                    ZLog.Log.Debug("权限不足，无法获取通话密号", TAG);
                    Renveto.ZPVIP.Utils.Utils.InvokeOnUIThread(() =>
                    {
                        MessageToastManager.ShowMessage("权限不足，无法获取通话密号");
                    });
                }
                else if (numberBean.Code == 1008)
                {
                    ZLog.Log.Debug("单日获取次数超过10次，请明天再来试试吧", TAG);
                    Renveto.ZPVIP.Utils.Utils.InvokeOnUIThread(() =>
                    {
                        MessageToastManager.ShowMessage("单日获取次数超过10次，请明天再来试试吧");
                    });
                }
                else
                {
                    Renveto.ZPVIP.Utils.Utils.InvokeOnUIThread(() =>
                    {
                        MessageToastManager.ShowMessage("请求失败，请稍后重新获取");
                    });
                }
                ZLog.Log.Debug("给H5回调结果：" + json.ToString(), TAG);
                // The callback is sent for error codes too, so the page can show its own state
                // from "code".
                jsAction.Callback(json);
            }).OnFail((exception) =>
            {
                ZLog.Log.Debug("请求密号数据失败:" + exception.Message, TAG);
                Renveto.ZPVIP.Utils.Utils.InvokeOnUIThread(() =>
                {
                    MessageToastManager.ShowMessage("请求失败，请稍后重新获取");
                });
            }).Exec();
        }
    }
}
