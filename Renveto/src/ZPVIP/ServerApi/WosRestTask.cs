/*
 * Uploads a whole file in one request: op upload plus the file at filePath as the filecontent
 * part, with the given Host and Authorization headers. The reply is a code, message and data
 * envelope whose data gives url, access_url and sha2. Only code 0 succeeds, and no code is treated
 * as a login failure.
 */
using RestSharp;
using System.Collections.Generic;
using Renveto.ZPVIP.Utils;
using ZENLELIA.Windows.ServerApi;

namespace Renveto.ZPVIP.ServerApi
{
    /// <summary>
    /// cmd api通用Request
    /// </summary>
    public class WosRestTask : RestTask<WosData>
    {
        private readonly string authorization;
        private readonly string filePath;
        private readonly string host;

        public WosRestTask(string url, string host, string authorization, string filePath) : base(url)
        {
            this.host = host;
            this.authorization = authorization;
            this.filePath = filePath;
        }

        protected override RestRequest GetRequest()
        {
            var request = new RestRequest(GetUrl());
            request.AddParameter("op", "upload");
            // The file is taken from filePath while Exec builds the request, so it must exist at
            // that point.
            request.AddFile("filecontent", filePath, "multipart/form-data");
            return request;
        }

        protected override RestSharp.RestClient GetClient()
        {
            var client = base.GetClient();
            var headers = new Dictionary<string, string>();
            headers.Add("Host", host);
            headers.Add("Authorization", authorization);
            client.AddDefaultHeaders(headers);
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

        protected override Response<WosData> Deserialize(string content)
        {
            // data is parsed together with the envelope, so a missing data object gives a response
            // with null Data.
            var data = JsonUtils.ToObject<WosResult>(content);

            if (data != null)
            {
                return new Response<WosData>(data.code, data.message, data.data);
            }
            return null;
        }
    }

    class WosResult
    {
        public int code;
        public WosData data;
        public string message;
    }

    /// <summary>
    /// 返回的业务数据
    /// </summary>
    public class WosData
    {
        public string access_url;
        public string sha2;
        public string url;
    }

}
