/*
 * Base class of every request task here. A subclass supplies the client, the request, the success
 * and login-failure tests and the parsing of the reply, while this class runs the call and routes
 * the outcome. Callers configure a task with the chained setters and then call Exec, which picks
 * GET or POST, awaits RestSharp, logs the exchange and passes the reply to HandleResponse. At most
 * one callback runs per call, and Response<DATA> carries code, message and data to the success
 * callback.
 */
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using Renveto.ZPVIP.ServerApi;
using Renveto.ZPVIP.Utils;

namespace ZENLELIA.Windows.ServerApi
{
    public abstract class RestTask<T>
    {
        /// <summary>
        /// Called only when the reply parsed and IsSuccess accepted its code.
        /// </summary>
        protected Action<Response<T>> onSuccessAction;
        /// <summary>
        /// Receives cancellation, transport errors, parse failures and rejected codes, each as an
        /// exception.
        /// </summary>
        protected Action<Exception> onFailAction;
        /// <summary>
        /// When this is null, the call gets a token that can never be cancelled.
        /// </summary>
        protected CancellationTokenSource cancelSource;
        protected readonly string url;
        protected string requestBodyJSON { get; set; }

        public abstract bool IsSuccess(int code);
        public abstract bool IsLoginFailure(int code);
        /// <summary>
        /// Returning null marks the reply as unparseable, and HandleResponse then fails with code
        /// 600001.
        /// </summary>
        protected abstract Response<T> Deserialize(string content);

        public virtual string GetUrl()
        {
            return url;
        }

        /// <summary>
        /// 请求参数对集合
        /// </summary>
        protected Dictionary<string, object> requestParams = new Dictionary<string, object>();
        /// <summary>
        /// RestSharp请求方法枚举
        /// </summary>
        protected Method method = RestSharp.Method.POST;

        public RestTask(string url)
        {
            this.url = url;
        }

        /// <summary>
        /// 执行RestTask
        /// </summary>
        public void Exec()
        {
            // 判断请求方法 Get 或 Post
            if (method == RestSharp.Method.GET)
            {
                // 执行Get
                ExecGet();
            }
            else
            {
                // 执行Post
                ExecPost();
            }
        }

        /// <summary>
        /// 执行Post请求方法
        /// </summary>
        public async void ExecPost()
        {
            // 获取请求
            var request = GetRequest();
            // 获取RestClient API对象
            var client = GetClient();
            // Only OperationCanceledException is caught below. Any other exception from the call
            // leaves this async void method without reaching either callback.
            IRestResponse restResponse;
            try
            {
                if (cancelSource == null)
                {
                    // ConfigureAwait(true) resumes on the captured context, so logging and the
                    // callbacks run on the context Exec was called from.
                    restResponse = await client.ExecutePostAsync(request, new CancellationToken()).ConfigureAwait(true);
                }
                else
                {
                    restResponse = await client.ExecutePostAsync(request, cancelSource.Token).ConfigureAwait(true);
                }
            }
            catch (OperationCanceledException e)
            {
                // 取消的请求交给失败回调
                if (onFailAction != null)
                {
                    onFailAction(e);
                }
                // A cancelled call stops here, so it is neither logged nor passed to
                // HandleResponse.
                return;
            }
            // 打印请求日志
            Print(client, request, restResponse);
            // 处理返回数据
            HandleResponse(restResponse);
        }

        /// <summary>
        /// 执行Get请求方法
        /// </summary>
        public async void ExecGet()
        {
            // 获取RestClient API对象
            var client = GetClient();
            // 获取请求
            var request = GetRequest();
            IRestResponse restResponse;
            try
            {
                if (cancelSource == null)
                {
                    restResponse = await client.ExecuteGetAsync(request, new CancellationToken()).ConfigureAwait(true);
                }
                else
                {
                    restResponse = await client.ExecuteGetAsync(request, cancelSource.Token).ConfigureAwait(true);
                }
            }
            catch (OperationCanceledException e)
            {
                // 取消的请求交给失败回调
                if (onFailAction != null)
                {
                    onFailAction(e);
                }
                return;
            }
            // 打印请求日志
            Print(client, request, restResponse);
            // 处理返回数据
            HandleResponse(restResponse);
        }

        /// <summary>
        /// 打印请求日志
        /// </summary>
        /// <param name="client">请求对象</param>
        /// <param name="request">请求</param>
        /// <param name="response">响应</param>
        private void Print(RestClient client, RestRequest request, IRestResponse response)
        {
            var sb = new StringBuilder("\n########## Server Api Start ##########")
                .Append("\n");
            string ip = "";
            try
            {
                // Logs the first address of the response host. A null response, an empty result or
                // a failed lookup throws into the catch, which logs the error and records "error"
                // instead.
                ip = Dns.GetHostAddresses(response.ResponseUri.DnsSafeHost)?[0]?.ToString();
            }
            catch (Exception e)
            {
                ip = "error";
                Renveto.ZPVIP.Protocol.ZLog.Log.Error(e.ToString());
            }
            sb.Append("RestTask.Request.Resource:" + ip + " " + request.Resource + "\n");

            sb.Append($"RestTask.Request.Method: {request.Method}\n");

            sb.Append("RestTask.Request.Parameters: " + JsonUtils.ToJson(request.Parameters) + "\n")
                .Append("RestTask.Request.Body: " + JsonUtils.ToJson(request.Body) + "\n");

            // Here a success only means that no exception occurred, whatever code the body holds.
            if (response == null)
            {
                sb.Append("RestTask.Response Fail: ").Append("NULL").Append("\n");
            }
            else if (response.ErrorException == null)
            {
                sb.Append("RestTask.Response Success: \n").Append(response.Content).Append("\n");
            }
            else
            {
                sb.Append("RestTask.Response Fail: \n").Append(JsonUtils.ToJson(response.ErrorException)).Append("\n");
            }

            sb.Append("########## Server Api End ##########");
            Renveto.ZPVIP.Protocol.ZLog.Log.Debug(sb.ToString());
        }

        protected virtual RestSharp.RestClient GetClient()
        {
            var client = new RestClient();
            // Both timeouts are in milliseconds, 30 seconds each.
            client.Timeout = 30000;
            client.ReadWriteTimeout = 30000;
            client.UserAgent = ServerApiHelper.GetUserAgent();
            // When ProxyEnable is set, traffic goes through a proxy on the loopback address at
            // port 8888 using the current user's default credentials.
            if (ServerApiHelper.ProxyEnable)
            {
                client.Proxy = new WebProxy("127.0.0.1", 8888);
                client.Proxy.Credentials = CredentialCache.DefaultCredentials;
            }
            return client;
        }

        /// <summary>
        /// The default request holds the task's parameters and then the JSON body, if any.
        /// Subclasses that override this method drop both unless they add them again.
        /// </summary>
        protected virtual RestSharp.RestRequest GetRequest()
        {
            var request = new RestSharp.RestRequest(GetUrl());
            foreach (var item in requestParams)
            {
                request.AddParameter(item.Key, item.Value);
            }
            if (requestBodyJSON != null)
            {
                // RestSharp uses the name of a RequestBody parameter as its content type, so the
                // body goes out as JSON text.
                request.AddParameter("application/json", requestBodyJSON, ParameterType.RequestBody);
            }
            return request;
        }

        /// <summary>
        /// The checks run in this order: a transport exception, then a null parse result, then a
        /// code that IsSuccess rejects. The success callback runs only after all three pass, and
        /// the HTTP status code is never examined.
        /// </summary>
        protected void HandleResponse(IRestResponse restResponse)
        {
            if (restResponse.ErrorException != null)
            {
                if (onFailAction != null)
                {
                    onFailAction(restResponse.ErrorException);
                }
                return;
            }

            var response = Deserialize(restResponse.Content);
            if (response == null)
            {
                if (onFailAction != null)
                {
                    onFailAction(new ServerApiException(600001, "数据解析失败", GetType()));
                }
                return;
            }

            if (!IsSuccess(response.Code))
            {
                // Login failure is tested only for rejected codes. For example, ZenleliaRestTask
                // turns code 100001 into a call to OnLoginFailure followed by the fail callback.
                if (IsLoginFailure(response.Code))
                {
                    ServerApiHelper.Factory().OnLoginFailure();
                }

                if (onFailAction != null)
                {
                    onFailAction(new ServerApiException(response.Code, response.Msg, GetType()));
                }
                return;
            }

            if (onSuccessAction != null)
            {
                onSuccessAction(response);
            }
        }

        /// <summary>
        /// Each setter replaces the previous value and returns this for chaining. Because the
        /// setters return RestTask&lt;T&gt;, any subclass-specific method must be called before
        /// them.
        /// </summary>
        public RestTask<T> OnSuccess(Action<Response<T>> action)
        {
            this.onSuccessAction = action;
            return this;
        }

        public RestTask<T> OnFail(Action<Exception> action)
        {
            this.onFailAction = action;
            return this;
        }

        public RestTask<T> Param(string name, object value)
        {
            // Dictionary.Add throws ArgumentException if the same name is added twice.
            requestParams.Add(name, value);
            return this;
        }

        public RestTask<T> BodyJSON(string json)
        {
            requestBodyJSON = json;
            return this;
        }

        /// <summary>
        /// Exec sends only GET through ExecGet; every other method, PUT or DELETE included, goes
        /// through ExecPost.
        /// </summary>
        public RestTask<T> Method(Method method)
        {
            this.method = method;
            return this;
        }

        /// <summary>
        /// Cancelling this source while a call is awaiting ends that call through the fail callback
        /// with an OperationCanceledException.
        /// </summary>
        public RestTask<T> CancelSource(CancellationTokenSource cancelSource)
        {
            this.cancelSource = cancelSource;
            return this;
        }
    }

    /// <summary>
    /// Raw-text task: every reply without a transport error goes to the success callback with the
    /// body as Data and code 0.
    /// </summary>
    public class RestTask : RestTask<string>
    {
        public RestTask(string url) : base(url)
        {
        }

        public override bool IsSuccess(int code)
        {
            return true;
        }

        public override bool IsLoginFailure(int code)
        {
            // HandleResponse never reaches this, because IsSuccess above accepts every code.
            return code <= 0;
        }

        protected override Response<string> Deserialize(string content)
        {
            return new Response(0, "", content);
        }
    }

    /// <summary>
    /// The setters are internal, so code outside this assembly can only read a response.
    /// </summary>
    public class Response<DATA>
    {
        //能力状态码
        public int Code
        {
            get;internal set;
        }
        //提示文案可能会变
        public string Msg { get; internal set; }
        //数据
        public DATA Data { get; internal set; }

        public Response()
        {
        }

        public Response(int code, string msg, DATA data)
        {
            this.Code = code;
            this.Msg = msg;
            this.Data = data;
        }

        /// <summary>
        /// Converts an object-typed Response: Data is kept when it is a DATA and replaced by
        /// default otherwise. With DATA as string, Data "abc" is kept, while Data 5 becomes null.
        /// </summary>
        public static implicit operator Response<DATA>(Response v)
        {
            if (v == null)
            {
                return null;
            }
            if (v != null && v.Data is DATA)
            {
                return new Response<DATA>(v.Code, v.Msg, (DATA)v.Data);
            }
            else
            {
                return new Response<DATA>(v.Code, v.Msg, default(DATA));
            }
        }
    }

    public class Response : Response<object>
    {
        public Response()
        {
        }

        public Response(int code, string msg, object data) : base(code, msg, data)
        {
        }
    }
}
