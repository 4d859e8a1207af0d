/*
 * Final step of a sliced upload: posts op upload_slice_finish with the upload session and the
 * total file size. The client sends the given Host and Authorization headers. The reply is a code,
 * message and data envelope whose data holds the stored file's url and access_url. Only code 0
 * succeeds.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using Renveto.ZPVIP.Utils;
using ZENLELIA.Windows.ServerApi;

namespace Renveto.ZPVIP.ServerApi
{
    /// <summary>
    /// api通用Request
    /// </summary>
    public class WosLargeFileFinishTask : RestTask<WosFinishData>
    {
        private readonly string authorization;
        private readonly long fileSize;
        private readonly string session;
        private readonly string host;

        /// <summary>
        /// host only sets the Host header; the request itself goes to url.
        /// </summary>
        public WosLargeFileFinishTask(string url, string host, string authorization, long fileSize, string session) : base(url)
        {
            this.authorization = authorization;
            this.fileSize = fileSize;
            this.session = session;
            this.host = host;
        }

        protected override RestRequest GetRequest()
        {
            var request = new RestRequest(GetUrl());
            request.AddParameter("Content-Type", "multipart/form-data");
            request.AddParameter("op", "upload_slice_finish");
            request.AddParameter("session", session);
            request.AddParameter("filesize", fileSize);
            return request;
        }

        protected override RestSharp.RestClient GetClient()
        {
            var client = base.GetClient();
            var headers = new Dictionary<string, string>();
            headers.Add("Host", host);
            headers.Add("Authorization", authorization);
            // These headers belong to this client instance, and each Exec builds a new client
            // through GetClient, so every task sends its own credentials.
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

        /// <summary>
        /// The data object is parsed in the same pass as the envelope, so a reply without data
        /// still yields a response with null Data.
        /// </summary>
        protected override Response<WosFinishData> Deserialize(string content)
        {
            var data = JsonUtils.ToObject<WosFinishResult>(content);

            if (data != null)
            {
                return new Response<WosFinishData>(data.code, data.message, data.data);
            }
            return null;
        }
    }

    class WosFinishResult
    {
        public int code;
        public WosFinishData data;
        public string message;
    }

    /// <summary>
    /// 返回的业务数据
    /// </summary>
    public class WosFinishData
    {
        public string url;
        public string access_url;
    }

}
