/*
 * Request task for a command-style API. The command name and a JSON copy of the task's parameters
 * travel as form parameters. The reply is an envelope whose result field is itself JSON text,
 * which is parsed a second time into T. Code 0 succeeds, and 100001 triggers the login-failure
 * handler.
 */
using RestSharp;
using Renveto.ZPVIP.ServerApi;
using Renveto.ZPVIP.Utils;

namespace ZENLELIA.Windows.ServerApi
{
    /// <summary>
    /// cmd api通用Request
    /// </summary>
    public class ZenleliaRestTask<T> : RestTask<T>
    {
        /// <summary>
        /// 请求cmd指令
        /// </summary>
        private readonly string cmd;

        public ZenleliaRestTask(string url, string cmd) : base(url)
        {
            this.cmd = cmd;
        }

        /// <summary>
        /// The task's parameters reach the server only inside hbody, serialized as one JSON object.
        /// </summary>
        protected override RestRequest GetRequest()
        {
            var request = new RestRequest(GetUrl());
            request.AddParameter("cmd", cmd);
            request.AddParameter("uniqueness_request_cmd", cmd);
            request.AddParameter("hbody", JsonUtils.ToJson(requestParams));
            return request;
        }

        protected override RestSharp.RestClient GetClient()
        {
            var client = base.GetClient();
            client.AddDefaultHeaders(ServerApiHelper.GetDefaultHeaders());
            return client;
        }

        public override bool IsSuccess(int code)
        {
            return code == 0;
        }

        public override bool IsLoginFailure(int code)
        {
            return code == 100001;
        }

        protected override Response<T> Deserialize(string content)
        {
            var cmdTO = JsonUtils.ToObject<ZenleliaTO>(content);
            if (cmdTO != null)
            {
                // If this inner parse yields null, the response is still returned and judged by
                // resultcode alone, so a success can carry null Data.
                var data = JsonUtils.ToObject<T>(typeof(T), cmdTO.result);
                return new Response<T>(cmdTO.resultcode, cmdTO.resultmsg, data);
            }
            return null;
        }
    }

    /// <summary>
    /// 获取消息列表的请求
    /// </summary>
    public class ZenleliaRestTask : ZenleliaRestTask<string>
    {
        public ZenleliaRestTask(string url, string cmd) : base(url, cmd)
        {
        }
    }

    /// <summary>
    /// The field names are the JSON keys; result is kept as a string for the second parse.
    /// </summary>
    class ZenleliaTO
    {
        /// <summary>
        /// 结果码
        /// </summary>
        public int resultcode;
        /// <summary>
        /// 信息
        /// </summary>
        public string resultmsg;
        /// <summary>
        /// 数据体
        /// </summary>
        public string result;
    }
}
