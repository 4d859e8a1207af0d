/*
 * Uses the same envelope protocol as the desk task against another base url, and sends a JSON body
 * when BodyJSON was set. Each reply is logged before it is parsed. The non-generic QyImRestTask
 * skips the envelope and passes the raw reply text to the success callback with code 0, so every
 * reply that arrives without a transport error counts as success.
 */
using RestSharp;
using Renveto.ZPVIP.Protocol;
using Renveto.ZPVIP.ServerApi;
using Renveto.ZPVIP.Utils;
using ZLog = Renveto.ZPVIP.Protocol.ZLog;

namespace ZENLELIA.Windows.ServerApi
{
    public class QyImRestTask<T> : RestTask<T>
    {
        public static string TAG = "QyImRestTask";

        public QyImRestTask(string path) : base("https://im.example/")
        {
            this.path = path;
        }

        public QyImRestTask(string url, string path) : base(url)
        {
            this.path = path;
        }

        private string path;

        /// <summary>
        /// Hides RestTask.GetUrl, so only this class's GetRequest sees url plus path.
        /// </summary>
        public string GetUrl()
        {
            return url + path;
        }

        public QyImRestTask<T> Path(string path)
        {
            this.path = path;
            return this;
        }

        protected override RestSharp.RestClient GetClient()
        {
            var client = base.GetClient();
            client.AddDefaultHeaders(ServerApiHelper.Factory().Headers());
            return client;
        }

        protected override RestSharp.RestRequest GetRequest()
        {
            var request = new RestSharp.RestRequest(GetUrl());
            ServerApiFactory factory = ServerApiHelper.Factory();
            factory.AddCommonParameters(request);
            factory.AddCommonCookies(request);
            foreach (var item in requestParams)
            {
                request.AddParameter(item.Key, item.Value);
            }
            // Skipped when BodyJSON was never called, so such a request goes out with no JSON
            // content.
            if (requestBodyJSON != null)
            {
                request.AddJsonBody(requestBodyJSON);
            }
            return request;
        }

        public const int CODE_SUCCESS_0 = 0;
        public const int CODE_SUCCESS_200 = 200;

        public override bool IsSuccess(int code)
        {
            return code == CODE_SUCCESS_0 || code == CODE_SUCCESS_200;
        }

        public override bool IsLoginFailure(int code)
        {
            return code < 0;
        }

        protected override Response<T> Deserialize(string content)
        {
            ZLog.Log.Debug("QyImRestTask<T> The request is successful:" + content, TAG);
            var qyImTo = JsonUtils.ToObject<QyImTO<T>>(content);
            if (qyImTo != null)
            {
                return qyImTo.Response;
            }
            // HandleResponse reports a null result as a parse failure with code 600001.
            return null;
        }
    }

    /// <summary>
    /// Raw-text variant that keeps the same url and path handling but does not parse the reply.
    /// </summary>
    public class QyImRestTask : QyImRestTask<string>
    {
        public QyImRestTask(string path)
            : base(path)
        {
        }
        public QyImRestTask(string url, string path)
            : base(url, path)
        {
        }

        protected override Response<string> Deserialize(string content)
        {
            ZLog.Log.Debug("QyImRestTask The request is successful:" + content, TAG);
			// The Response returned here converts implicitly to Response<string>. Because Data is
			// the content string it is kept, and a null content stays null.
			return new Response(0, "", content);
        }
    }

    /// <summary>
    /// Envelope shape for the generic task; the field names are the JSON keys.
    /// </summary>
    class QyImTO<DATA>
    {
        public int code;
        public string message;
        public DATA data;

        public Response<DATA> Response
        {
            get { return new Response<DATA>(code, message, data); }
        }
    }
}
