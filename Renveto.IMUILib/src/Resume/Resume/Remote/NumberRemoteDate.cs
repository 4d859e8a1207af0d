/*
 * Fetches the secret-number data for one resume through ResumeNumberTask with platform "0". The
 * response body is deserialized into NumberBean, stamped with the requested rid and handed to the
 * callback. A failed request reports status 101 with the exception message. NumberBean mirrors the
 * response JSON: a code, a message and an untyped payload under the "object" key, plus the rid
 * that is set locally.
 */
using Newtonsoft.Json;

using Renveto.ZPVIP.Commons;
using Renveto.ZPVIP.Protocol;
using Renveto.ZPVIP.Utils;
using ZENLELIA.Windows.ServerApi;
using Renveto.IMUILib.Resume.Task;
using Renveto.ZPVIP.Picture.ZPImage.Utils;
using ZLog = Renveto.ZPVIP.Protocol.ZLog;

namespace Renveto.IMUILib.Resume.Resume.Remote
{
    class NumberRemoteDate
    {
        private static string TAG = "NumberRemoteDate";

        public static void GetNumberData(string rid, ILoadNumberDataCallback callback)
        {
            new ResumeNumberTask(rid, "0").OnSuccess((content) =>
            {
                NumberBean numberBean = JsonConvert.DeserializeObject<NumberBean>(content.Data);
                // The response does not carry the rid, so it is copied from the argument to tie
                // the bean to the resume that was asked for.
                numberBean.Rid = rid;
                callback.OnNumberBeanLoaded(numberBean);
                ZLog.Log.Debug("密号数据成功:" + numberBean.ToString(), TAG);
            }).OnFail((exception) =>
            {
                ZLog.Log.Debug("请求密号数据失败:" + exception.Message, TAG);
                callback.OnDataNotAvailable(101, exception.Message);
            }).Exec();
        }

    }

    /// <summary>
    /// 密号bean
    /// </summary>
    public class NumberBean
    {
        private int code;


        private string message;


        /// <summary>
        /// "object" is a C# keyword, so the field takes another name and JsonProperty maps the JSON
        /// key onto it.
        /// </summary>
        [JsonProperty(PropertyName = "object")]
        private object mObject;

        private string rid;

        public int Code
        {
            get
            {
                return code;
            }

            set
            {
                code = value;
            }
        }

        public string Message
        {
            get
            {
                return message;
            }

            set
            {
                message = value;
            }
        }

        public object MObject
        {
            get
            {
                return mObject;
            }

            set
            {
                mObject = value;
            }
        }

        public string Rid
        {
            get
            {
                return rid;
            }

            set
            {
                rid = value;
            }
        }

        /// <summary>
        /// Only code and message are written, so logging the bean leaves out the payload and the
        /// rid.
        /// </summary>
        public override string ToString()
        {
            return "Code:" + Code + "---Message:" + Message;
        }
    }
}
