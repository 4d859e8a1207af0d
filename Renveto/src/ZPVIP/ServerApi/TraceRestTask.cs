/*
 * Sends a signed command request and returns the result as a string. The command, a JSON copy of
 * the task's parameters, the app version, the key, the index and a fresh uuid are added as
 * parameters. A signature over them follows, then the factory's common parameters and cookies.
 * Only code 0 succeeds, and no code is treated as a login failure.
 */
using RestSharp;
using System;
using Renveto.ZPVIP.Utils;
using ZENLELIA.Windows.ServerApi;

namespace Renveto.ZPVIP.ServerApi
{
    /// <summary>
    /// cmd api通用Request
    /// </summary>
    public class TraceRestTask : RestTask<string>
    {
        /// <summary>
        /// 请求cmd指令
        /// </summary>
        private readonly string cmd;

        private readonly string uid;
        private readonly string index;

        public TraceRestTask(string url, string cmd, string uid, string index) : base(url)
        {
            this.cmd = cmd;
            this.uid = uid;
            this.index = index;
        }

        protected override RestRequest GetRequest()
        {
            var request = new RestRequest(GetUrl());
            request.AddParameter("cmd", cmd);
            request.AddParameter("uniqueness_request_cmd", cmd);
            // The same serialized text goes into both hbody and the signature, so the two always
            // agree.
            var body = JsonUtils.ToJson(requestParams);
            request.AddParameter("hbody", body);
            request.AddParameter("zp-version", Utils.Utils.GetAppVersion());
            var key = "123";
            request.AddParameter("key", key);
            request.AddParameter("index", index);
            // A new uuid on each GetRequest call gives each built request a different signature.
            var uuid = Guid.NewGuid().ToString("N");
            request.AddParameter("uuid", uuid);

            // MD5 of the uuid, then hbody, cmd and key as name=value pairs, then index with no
            // name, all joined by '&'.
            var sign = MD5Utils.GetMD5(uuid + "&hbody=" + body + "&cmd=" + cmd + "&key=" + key + "&" + index);
            request.AddParameter("sign", sign);
            ServerApiHelper.Factory().AddCommonParameters(request);
            ServerApiHelper.Factory().AddCommonCookies(request);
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
            return false;
        }

        protected override Response<string> Deserialize(string content)
        {
            var cmdTO = JsonUtils.ToObject<ZenleliaTO>(content);
            //解析扩展数据
            string data = null;
            if(cmdTO != null)
            {
                // result is itself JSON text and is parsed a second time into a string.
                data = JsonUtils.ToObject<string>(typeof(string), cmdTO.result);
                if (content != null)
                {
                    return new Response<string>(cmdTO.resultcode, cmdTO.resultmsg, data);
                }
            }
            return null;
            
        }
    }

    /// <summary>
    /// Has the same envelope fields as the class of this name in ZENLELIA.Windows.ServerApi. Name
    /// lookup from inside this namespace finds this one first.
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
