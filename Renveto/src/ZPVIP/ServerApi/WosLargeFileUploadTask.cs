/*
 * Middle step of a sliced upload: reads up to 2 MiB of the file starting at offset and posts it as
 * op upload_slice_data with the session and offset. The file is opened and read each time
 * GetRequest runs, so it must still exist and be readable when Exec is called. The reply's data
 * echoes the session, offset and data length as strings.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using Renveto.ZPVIP.Utils;
using ZENLELIA.Windows.ServerApi;

namespace Renveto.ZPVIP.ServerApi
{
    /// <summary>
    /// api通用Request
    /// </summary>
    public class WosLargeFileUploadTask : RestTask<WosLargeUploadData>
    {
        private readonly string authorization;
        private readonly string filePath;
        private readonly string fileName;
        private readonly string session;
        private readonly long offset;
        private readonly string host;

        public WosLargeFileUploadTask(string url, string host, string authorization, string filePath, string fileName, string session, long offset) : base(url)
        {
            this.authorization = authorization;
            this.filePath = filePath;
            this.fileName = fileName;
            this.session = session;
            this.offset = offset;
            this.host = host;
        }

        protected override RestRequest GetRequest()
        {
            var request = new RestRequest(GetUrl());
            request.AddParameter("Content-Type", "multipart/form-data");
            request.AddParameter("op", "upload_slice_data");
            request.AddParameter("session", session);
            request.AddParameter("offset", offset);

            // The buffer size sets the slice length and equals the slice_size that
            // WosLargeFileInitTask sends.
            byte[] slice = new byte[2 * 1024 * 1024];
            using (var stream = System.IO.File.OpenRead(filePath))
            {
                stream.Seek(offset, System.IO.SeekOrigin.Begin);
                // With throwOnEndOfStream false, ReadAtLeast returns the number of bytes actually
                // read, and the array is trimmed to that count. For a 5 MiB file at offset 4 MiB
                // the slice is 1 MiB, and at or past the end of the file it is empty.
                Array.Resize(ref slice, stream.ReadAtLeast(slice, slice.Length, false));
            }
            // The trimmed bytes go out as a file part named filecontent under fileName.
            request.AddFileBytes("filecontent", slice, fileName, "binary");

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

        protected override Response<WosLargeUploadData> Deserialize(string content)
        {
            var data = JsonUtils.ToObject<WosLargeUploadResult>(content);

            if (data != null)
            {
                return new Response<WosLargeUploadData>(data.code, data.message, data.data);
            }
            return null;
        }
    }

    class WosLargeUploadResult
    {
        public int code;
        public WosLargeUploadData data;
        public string message;
    }

    /// <summary>
    /// 返回的业务数据
    /// </summary>
    public class WosLargeUploadData
    {
        public string session;
        public string offset;
        public string datalen;
    }

}
