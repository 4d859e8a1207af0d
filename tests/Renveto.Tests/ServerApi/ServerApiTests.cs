using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using RestSharp;
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.ServerApi;
using Renveto.ZPVIP.Utils;
using Xunit;
using ZENLELIA.Windows.ServerApi;

namespace Renveto.Tests.ServerApi
{
    public class ServerApiTests
    {
        // The program registers ServerApiFactoryImpl and LoggerImpl; these stand in for them here.
        private class TestFactory : ServerApiFactory
        {
            public override Dictionary<string, string> Headers() { return new Dictionary<string, string> { { "X-Test", "1" } }; }
            public override void AddCommonParameters(RestRequest request) { request.AddParameter("common", "1"); }
            public override void AddCommonCookies(RestRequest request) { }
            public override void OnLoginFailure() { }
        }


        // HttpListener on 127.0.0.1 answering each request with reply(path, body); it keeps what it received.
        private sealed class TestServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            public readonly string Url = "http://127.0.0.1:" + TestPorts.Free() + "/";
            public readonly List<(string Path, string Body, NameValueCollection Headers)> Requests = new List<(string, string, NameValueCollection)>();

            public TestServer(Func<string, string, string> reply)
            {
                listener.Prefixes.Add(Url);
                listener.Start();
                Task.Run(async () =>
                {
                    while (true)
                    {
                        HttpListenerContext ctx;
                        try { ctx = await listener.GetContextAsync(); } catch { return; }
                        string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                        lock (Requests) Requests.Add((ctx.Request.Url.AbsolutePath, body, ctx.Request.Headers));
                        byte[] bytes = Encoding.UTF8.GetBytes(reply(ctx.Request.Url.AbsolutePath, body));
                        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        ctx.Response.Close();
                    }
                });
            }

            public void Dispose() { listener.Close(); }
        }

        public ServerApiTests()
        {
            if (ServiceProvider.GetService<ServerApiFactory>() == null)
            {
                ServiceProvider.AddService(typeof(ServerApiFactory), new TestFactory());
            }
            if (ServiceProvider.GetService<ILogger>() == null)
            {
                ServiceProvider.AddService(typeof(ILogger), new NullLogger());
            }
        }

        private static async Task<(Response<T> Ok, Exception Fail)> Run<T>(RestTask<T> task)
        {
            var tcs = new TaskCompletionSource<(Response<T>, Exception)>(TaskCreationOptions.RunContinuationsAsynchronously);
            task.OnSuccess(r => tcs.TrySetResult((r, null))).OnFail(e => tcs.TrySetResult((null, e))).Exec();
            Assert.Same(tcs.Task, await Task.WhenAny(tcs.Task, Task.Delay(10000)));
            return tcs.Task.Result;
        }

        private static NameValueCollection Form(string body)
        {
            return HttpUtility.ParseQueryString(body);
        }

        [Fact]
        public async Task ZenleliaRestTask_Success_DataFromResultJson()
        {
            using (var server = new TestServer((p, b) => "{\"resultcode\":0,\"resultmsg\":\"ok\",\"result\":\"{\\\"name\\\":\\\"a\\\"}\"}"))
            {
                var r = await Run(new ZenleliaRestTask<Dictionary<string, string>>(server.Url + "api", "pc.test").Param("k", "v"));

                Assert.Null(r.Fail);
                Assert.Equal("a", r.Ok.Data["name"]);
                var form = Form(server.Requests[0].Body);
                Assert.Equal("pc.test", form["cmd"]);
                Assert.Equal("{\"k\":\"v\"}", form["hbody"]);
            }
        }

        [Fact]
        public async Task ZenleliaRestTask_ServerErrorCode_Fails()
        {
            using (var server = new TestServer((p, b) => "{\"resultcode\":5,\"resultmsg\":\"bad\",\"result\":\"\"}"))
            {
                var r = await Run(new ZenleliaRestTask(server.Url, "pc.test"));

                var e = Assert.IsType<ServerApiException>(r.Fail);
                Assert.Equal(5, e.Code);
                Assert.Equal("bad", e.Message);
            }
        }

        [Fact]
        public async Task ZenleliaRestTask_UnparsableBody_Fails600001()
        {
            using (var server = new TestServer((p, b) => "<html>busy</html>"))
            {
                var r = await Run(new ZenleliaRestTask(server.Url, "pc.test"));

                Assert.Equal(600001, Assert.IsType<ServerApiException>(r.Fail).Code);
            }
        }

        [Fact]
        public async Task ZenleliaRestTask_TransportFailure_Fails()
        {
            var r = await Run(new ZenleliaRestTask("http://127.0.0.1:" + TestPorts.Free() + "/", "pc.test"));

            Assert.NotNull(r.Fail);
            Assert.IsNotType<ServerApiException>(r.Fail);
        }

        [Fact]
        public async Task RestTask_JsonBodySentAsIs_CancelReachesFail()
        {
            using (var server = new TestServer((p, b) => { if (p == "/slow") System.Threading.Thread.Sleep(1000); return b; }))
            {
                var r = await Run(new RestTask(server.Url).BodyJSON("{\"a\":1}"));
                var cancel = new System.Threading.CancellationTokenSource(200);
                var c = await Run(new RestTask(server.Url + "slow").CancelSource(cancel));

                Assert.Equal("{\"a\":1}", r.Ok.Data);
                Assert.Equal("application/json", server.Requests[0].Headers["Content-Type"]);
                Assert.IsAssignableFrom<OperationCanceledException>(c.Fail);
            }
        }

        [Fact]
        public async Task QyImRestTask_UrlPlusPath_Envelope()
        {
            using (var server = new TestServer((p, b) => "{\"code\":200,\"message\":\"ok\",\"data\":{\"name\":\"a\"}}"))
            {
                var r = await Run(new QyImRestTask<Dictionary<string, string>>(server.Url, "im/list"));

                Assert.Equal("a", r.Ok.Data["name"]);
                Assert.Equal(200, r.Ok.Code);
                Assert.Equal("/im/list", server.Requests[0].Path);
            }
        }

        [Fact]
        public async Task TraceRestTask_SignedRequest()
        {
            using (var server = new TestServer((p, b) => "{\"resultcode\":0,\"resultmsg\":\"\",\"result\":\"\\\"ok\\\"\"}"))
            {
                var r = await Run(new TraceRestTask(server.Url, "pc_clientlog.uploadstr", "7", "1").Param("logStr", "x"));

                Assert.Equal("ok", r.Ok.Data);
                var f = Form(server.Requests[0].Body);
                Assert.Equal(MD5Utils.GetMD5(f["uuid"] + "&hbody=" + f["hbody"] + "&cmd=pc_clientlog.uploadstr&key=" + f["key"] + "&1"), f["sign"]);
                Assert.Equal("{\"logStr\":\"x\"}", f["hbody"]);
            }
        }

        [Fact]
        public async Task WosRestTask_UploadsFile()
        {
            string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "log.zip");
            File.WriteAllText(file, "zip-bytes");
            using (var server = new TestServer((p, b) => "{\"code\":0,\"message\":\"\",\"data\":{\"access_url\":\"http://a/log.zip\",\"sha2\":\"s\",\"url\":\"u\"}}"))
            {
                var r = await Run(new WosRestTask(server.Url, new Uri(server.Url).Authority, "auth-1", file));

                Assert.Equal("http://a/log.zip", r.Ok.Data.access_url);
                var req = server.Requests[0];
                Assert.Equal("auth-1", req.Headers["Authorization"]);
                Assert.Contains("name=\"filecontent\"", req.Body);
                Assert.Contains("zip-bytes", req.Body);
            }
        }

        [Fact]
        public async Task WosSliceTasks_InitDataFinish()
        {
            string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "big.zip");
            File.WriteAllText(file, "0123456789");
            using (var server = new TestServer((p, b) =>
                b.Contains("upload_slice_init") ? "{\"code\":0,\"data\":{\"session\":\"s1\",\"slice_size\":\"2097152\"}}"
                : b.Contains("upload_slice_data") ? "{\"code\":0,\"data\":{\"session\":\"s1\",\"offset\":\"4\",\"datalen\":\"6\"}}"
                : "{\"code\":0,\"data\":{\"url\":\"u\",\"access_url\":\"http://a/big.zip\"}}"))
            {
                string host = new Uri(server.Url).Authority;
                var init = await Run(new WosLargeFileInitTask(server.Url, host, "auth", 10));
                var data = await Run(new WosLargeFileUploadTask(server.Url, host, "auth", file, "big.zip", init.Ok.Data.session, 4));
                var finish = await Run(new WosLargeFileFinishTask(server.Url, host, "auth", 10, data.Ok.Data.session));

                Assert.Equal("s1", init.Ok.Data.session);
                Assert.Contains("456789", server.Requests[1].Body);
                Assert.DoesNotContain("0123", server.Requests[1].Body);
                Assert.Equal("s1", Form(server.Requests[2].Body)["session"]);
                Assert.Equal("http://a/big.zip", finish.Ok.Data.access_url);

                using (var stream = File.OpenWrite(file))
                {
                    stream.SetLength(int.MaxValue + 5L);
                    stream.Seek(int.MaxValue + 1L, SeekOrigin.Begin);
                    stream.Write(Encoding.ASCII.GetBytes("tail"));
                }
                await Run(new WosLargeFileUploadTask(server.Url, host, "auth", file, "big.zip", "s1", int.MaxValue + 1L));
                Assert.Contains("tail", server.Requests[3].Body);
            }
            File.Delete(file);
        }
    }
}
