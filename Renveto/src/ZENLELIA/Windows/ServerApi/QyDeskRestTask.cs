/*
 * Request task for a service whose replies are a JSON envelope of code, message and data. The URL
 * is the base url plus a path that Path can change. The client carries the factory headers, and
 * the request carries the factory's common parameters and cookies before the task's own
 * parameters. Codes 0 and 200 succeed, and negative codes also fire the login-failure handler in
 * HandleResponse.
 */
using RestSharp;
using Renveto.ZPVIP.Protocol;
using Renveto.ZPVIP.ServerApi;
using Renveto.ZPVIP.Utils;

namespace ZENLELIA.Windows.ServerApi
{
    public class QyDeskRestTask<T> : RestTask<T>
    {

        public QyDeskRestTask(string path) : base("https://desk.example/")
        {
            this.path = path;
        }

        public QyDeskRestTask(string url, string path) : base(url)
        {
            this.path = path;
        }

        private string path;

        /// <summary>
        /// Joins the two without adding a separator, so url should end in a slash and path should
        /// not begin with one. It hides RestTask.GetUrl rather than overriding it, which is why
        /// GetRequest here calls it directly.
        /// </summary>
        public string GetUrl()
        {
            return url + path;
        }


        /// <summary>
        /// Returns the derived type, so call it before Param or OnSuccess, because those return
        /// RestTask&lt;T&gt;.
        /// </summary>
        public QyDeskRestTask<T> Path(string path)
        {
            this.path = path;
            return this;
        }

        protected override RestSharp.RestClient GetClient()
        {
            RestSharp.RestClient client = base.GetClient();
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
            // This is checked only after IsSuccess has rejected the code: a code of -1 reaches
            // OnLoginFailure and then the fail callback, while 500 reaches only the fail callback.
            return code < 0;
        }

        protected override Response<T> Deserialize(string content)
        {
            var qyDeskTo = JsonUtils.ToObject<QyDeskTO<T>>(content);
            if (qyDeskTo != null)
            {
                return qyDeskTo.Response;
            }
            // A null here is reported by HandleResponse as a parse failure with code 600001.
            return null;
        }
    }

    /// <summary>
    /// Envelope shape that Deserialize reads; the field names are the JSON keys.
    /// </summary>
    class QyDeskTO<DATA>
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
