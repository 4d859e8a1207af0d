using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using CefSharp;
using Newtonsoft.Json.Linq;
using Renveto.ZPVIP.Commons.Hybrid;
using Renveto.ZPVIP.Commons.Passport;
using Renveto.ZPVIP.Commons.Passport.Handler;
using Renveto.ZPVIP.Commons.ServerApi;
using Renveto.ZPVIP.Commons.TCLog;
using Renveto.ZPVIP.DB;
using Renveto.ZPVIP.Protocol.Router;
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.Router;
using Renveto.ZPVIP.ServerApi;
using Renveto.ZPVIP.Store;
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.Web.Handler;
using Xunit;
using ZENLELIA.Windows.ServerApi;

namespace Renveto.Tests.Commons
{
    [Collection("ServiceProvider")]
    public class CommonsTests
    {
        private class RecordingRouter : IRouterManager
        {
            public readonly TaskCompletionSource<string> Uri = new TaskCompletionSource<string>();
            public bool RouterHandler(string uri, object context) { Uri.TrySetResult(uri); return true; }
        }


        private class StopBeforeProfileRequest : Exception { }

        public CommonsTests()
        {
            if (DBUtils.DBPubPath == null)
            {
                Environment.SetEnvironmentVariable("LOCALAPPDATA", Directory.CreateTempSubdirectory().FullName);
            }
            if (ServiceProvider.GetService<ILogger>() == null)
            {
                ServiceProvider.AddService(typeof(ILogger), new NullLogger());
            }
            ServiceProvider.AddService(typeof(ServerApiFactory), new ServerApiFactoryImpl());
        }

        // The page's login_success command, stopped at the spinner hook: the profile request that
        // follows goes to desk.example, which tests do not call.
        private static void LoginSuccess(JObject args)
        {
            StopBeforeProfile(() => NewHandler().OnInvoke(null, "user/passport/login_success", args, null));
        }

        private static void StopBeforeProfile(Action login)
        {
            Action stop = () => throw new StopBeforeProfileRequest();
            UserManager.PassportLoginSuccess += stop;
            try
            {
                Assert.Throws<StopBeforeProfileRequest>(login);
            }
            finally
            {
                UserManager.PassportLoginSuccess -= stop;
            }
        }

        // The handler and the JS action hold WPF types (window, browser) that cannot load here, so
        // they are made without their constructors; the commands tested use neither.
        private static ICmdInvokeHandler NewHandler()
        {
            return (ICmdInvokeHandler)RuntimeHelpers.GetUninitializedObject(typeof(LoginResultCmdHandler));
        }

        [Fact]
        public void LoginSuccess_PassportFromPPU_ValuesKeptInZPCache()
        {
            UserManager.DoLogout = true;
            LoginSuccess(JObject.Parse("{\"PPU\":\"TT=1&UID=42&UN=a\",\"autologin\":false,\"type\":\"wx\",\"webStore\":\"ws\"}"));

            Assert.True(UserManager.IsLogin());
            Assert.Equal("42", UserManager.Passport.UID);
            Assert.Equal("False", ZPCache.Value("autologin"));
            Assert.Equal("wx", ZPCache.Value("loginType"));
            Assert.Equal("False", ZPCache.Value("dologout"));
            Assert.Equal("ws", ZPCache.Value("webStore"));
        }

        [Fact]
        public void AutoLogin_PassportFromThePPUCookieOfTheSiteDomain()
        {
            var cookies = Cef.GetGlobalCookieManager();
            cookies.SetCookie(UserManager.URL_PASSPORT, new CefSharp.Cookie { Name = "PPU", Value = "UID=9&T=2", Domain = ".jobs.example", Expires = DateTime.Now.AddDays(7) }, null);
            try
            {
                StopBeforeProfile(UserManager.LoadPassportInfoFromCookie);
            }
            finally
            {
                cookies.DeleteCookies(UserManager.URL_PASSPORT, null, null);
            }

            Assert.Equal("9", UserManager.Passport.UID);
            Assert.Equal("UID=9&T=2", UserManager.Passport.PPU);
        }

        [Fact]
        public void CommandWithoutLink_RoutedAsZpvipLinkWithItsData()
        {
            var router = new RecordingRouter();
            ServiceProvider.AddService(typeof(IRouterManager), router);

            Assert.True(new ExtendCmdInvokeHandler().OnInvoke(null, "user/logout", JObject.Parse("{\"a\":\"x y\"}"), null));

            RouterSchemeVO vo = RouterSchemeHelper.Convert(new Uri(router.Uri.Task.Result));
            Assert.Equal(RouterMap.USER_LOGOUT, vo.FullPath);
            Assert.Equal("x y", (string)JObject.Parse(vo.Data)["a"]);
        }

        [Fact]
        public void IsAutologin_AnswerBuiltFromZPCache()
        {
            UserManager.AutoLogin = true;
            UserManager.DoLogout = true;
            ZPCache.Insert("webStore", "");
            var jsAction = (JavaScriptAction)RuntimeHelpers.GetUninitializedObject(typeof(JavaScriptAction));

            Assert.True(NewHandler().OnInvoke(null, "user/passport/is_autologin", null, jsAction));

            Assert.Equal("{\"autologin\":true,\"logout\":true,\"webStore\":\"\"}", jsAction.Return.ToString(Newtonsoft.Json.Formatting.None));
        }

        // One request to a listener on 127.0.0.1 answered with reply; returns it and the task's outcome.
        private static async Task<(HttpListenerRequest Request, string Body, Exception Fail)> Send(string reply)
        {
            string url = "http://127.0.0.1:" + TestPorts.Free() + "/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                var done = new TaskCompletionSource<Exception>();
                new QyImRestTask<string>(url, "im/path").Param("a", "1")
                    .OnSuccess(r => done.TrySetResult(null)).OnFail(e => done.TrySetResult(e)).Exec();
                var ctx = await listener.GetContextAsync();
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
                Assert.Same(done.Task, await Task.WhenAny(done.Task, Task.Delay(10000)));
                return (ctx.Request, body, done.Task.Result);
            }
        }

        [Fact]
        public async Task Request_CarriesCommonParametersHeadersAndPassportCookie()
        {
            LoginSuccess(JObject.Parse("{\"PPU\":\"UID=7&x=y\",\"autologin\":true}"));

            var r = await Send("{\"code\":0,\"message\":\"\",\"data\":null}");

            var form = HttpUtility.ParseQueryString(r.Body);
            Assert.Null(r.Fail);
            Assert.Equal("/im/path", r.Request.Url.AbsolutePath);
            Assert.Equal("1", form["a"]);
            Assert.Equal("zcmpc_-1", form["channelId"]);
            Assert.Equal(Renveto.ZPVIP.Utils.Utils.GetAppVersion(), r.Request.Headers["zp-version"]);
            Assert.Equal("UID=7&x=y", r.Request.Cookies["PPU"]?.Value);
        }

        [Fact]
        public async Task LoginFailureCode_RoutesLogoutForInvalid()
        {
            var router = new RecordingRouter();
            ServiceProvider.AddService(typeof(IRouterManager), router);

            var r = await Send("{\"code\":-1,\"message\":\"expired\",\"data\":null}");

            Assert.Equal(-1, Assert.IsType<ServerApiException>(r.Fail).Code);
            Assert.Equal(RouterMap.USER_LOGOUT_FOR_INVALID, await router.Uri.Task);
        }

        [Fact]
        public void TraceMsg_OneJsonObject()
        {
            TraceMsg msg = new TraceMsg.Builder("user_login_success").SetEx1("wx").SetEx2("loginWindow").SetC("c1").Build();

            JObject json = JObject.Parse(msg.ToStringMsg());

            Assert.Equal("user_login_success", (string)json["key"]);
            Assert.Equal("wx", (string)json["ex1"]);
            Assert.Equal("loginWindow", (string)json["ex2"]);
            Assert.Null((string)json["ex3"]);
            Assert.Equal("c1", (string)json["c"]);
            Assert.True((long)json["time"] > 0);
        }
    }
}
