/*
 * First step of a sliced upload: posts op upload_slice_init with the file size and a 2 MiB slice
 * size, using the given Host and Authorization headers. The reply's data carries the session
 * string and the slice size. Only code 0 succeeds.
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
    public class WosLargeFileInitTask : RestTask<WosInitData>
    {
        private readonly string authorization;
        private readonly long fileSize;
        private readonly string host;

        public WosLargeFileInitTask(string url, string host, string authorization, long fileSize) : base(url)
        {
            this.authorization = authorization;
            this.fileSize = fileSize;
            this.host = host;
        }

        protected override RestRequest GetRequest()
        {
            var request = new RestRequest(GetUrl());
            request.AddParameter("Content-Type", "multipart/form-data");
            request.AddParameter("op", "upload_slice_init");
            request.AddParameter("filesize", fileSize);
            // 2 * 1024 * 1024 = 2,097,152 bytes, the same as the buffer size
            // WosLargeFileUploadTask reads for each slice.
            request.AddParameter("slice_size", 2 * 1024 * 1024);
            return request;
        }

        protected override RestSharp.RestClient GetClient()
        {
            var client = base.GetClient();
            var headers = new Dictionary<string, string>();
            headers.Add("Host", host);
            headers.Add("Authorization", authorization);
            // Host and Authorization apply only to this client, and each Exec builds a fresh
            // client with them.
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

        protected override Response<WosInitData> Deserialize(string content)
        {
            var data = JsonUtils.ToObject<WosInitResult>(content);

            if (data != null)
            {
                return new Response<WosInitData>(data.code, data.message, data.data);
            }
            return null;
        }
    }

    class WosInitResult
    {
        public int code;
        public WosInitData data;
        public string message;
    }

    /// <summary>
    /// 返回的业务数据
    /// </summary>
    public class WosInitData
    {
        /// <summary>
        /// Both fields are strings, so slice_size must be parsed before it can be used as a number.
        /// </summary>
        public string session;
        public string slice_size;
    }

}
