using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Renveto.IMUILib.Chat.Data;
using Renveto.IMUILib.Chat.Data.FastReply.Bean;
using Renveto.IMUILib.Chat.Data.Tag;
using Renveto.IMUILib.Resume;
using Renveto.IMUILib.Resume.Resume;
using Renveto.IMUILib.Resume.Resume.Remote;
using Renveto.IMUILib.Resume.tooltip.Remote;
using Renveto.IMUILib.Resume.Utils;
using Renveto.IMUILib.Resume.Views;
using Renveto.ZPVIP.Utils;
using WChatSDKLib.IM;
using Xunit;

namespace Renveto.Tests.IMUILib
{
    /// <summary>
    /// The chat and résumé data sources: their servers' answers as the code parses them, and their local caches.
    /// </summary>
    [Collection("WChatCPPLib")]
    public class DataSourceTests
    {
        public DataSourceTests()
        {
            Storage.Init();
        }

        private class ResumeView : IResumeContractView
        {
            public ResumeBean Resume;
            public void OnResumeCompleted(ResumeBean resumeBean) { Resume = resumeBean; }
            public void OnResumeError(int error, string errorMessage) { }
            public void OnNumberCompleted(NumberBean numberBean) { }
            public void OnNumberError(int error, string errorMessage) { }
        }

        [Fact]
        public void Resume_CachedServedOnlyWhileFontFileExists()
        {
            var bean = new ResumeBean { fontKey = "k1" };
            ResumeDataRepository.cacheDatas.Set("r1", bean);
            Directory.CreateDirectory(ZPEncryptConfig.RESUME_FONT_PATH);
            File.WriteAllBytes(ZPEncryptUtil.JointFontPath("k1", ZPEncryptConfig.RESUME_FONT_PATH), new byte[] { 1 });
            var view = new ResumeView();

            new ResumeEncryptData(view).LoadResumeData("r1", "k1");

            Assert.Same(bean, view.Resume);
            Assert.True(ResumeLocalDataDeletes("k1"));
            Assert.False(ZPEncryptUtil.FontIsExist("k1", ZPEncryptConfig.RESUME_FONT_PATH));
        }

        private static bool ResumeLocalDataDeletes(string key)
        {
            return Renveto.IMUILib.Resume.Resume.Local.ResumeLocalData.Instance().DeleteSingleFontData(key);
        }

        // A listener on 127.0.0.1 that answers one request with answer.
        private static HttpListener Serve(out int port, Action<HttpListenerContext> answer)
        {
            port = TestPorts.Free();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(() => answer(listener.GetContext()));
            return listener;
        }

        [Fact]
        public void FontLib_DownloadsProtocolRelativeUrl_AndCopiesToTipFolder()
        {
            var listener = Serve(out int port, ctx =>
            {
                ctx.Response.OutputStream.Write(new byte[] { 0, 1, 0, 0 }, 0, 4);
                ctx.Response.Close();
            });
            string name = Guid.NewGuid().ToString("N") + ".ttf";
            string save = ZPEncryptConfig.RESUME_FONT_PATH + name, copy = ZPEncryptConfig.TIP_FONT_PATH + name;

            bool ok = FontLib.DownloadFontLibFile("//127.0.0.1:" + port + "/font/" + name, save, copy);
            listener.Close();

            Assert.True(ok);
            Assert.Equal(new byte[] { 0, 1, 0, 0 }, File.ReadAllBytes(save));
            Assert.Equal(new byte[] { 0, 1, 0, 0 }, File.ReadAllBytes(copy));
        }

        [Fact]
        public void NumberAnswer_ObjectKeyReadIntoPrivateField()
        {
            var number = JsonConvert.DeserializeObject<NumberBean>("{\"code\":1000,\"message\":\"ok\",\"object\":\"13800000000\"}");

            Assert.Equal(1000, number.Code);
            Assert.Equal("13800000000", number.MObject);
        }

        [Fact]
        public void QuickReplyAnswer_ParsedThroughConstructorParameters()
        {
            var bean = JsonUtils.ToObject<ReplyGetBean>(
                "{\"code\":\"0\",\"message\":\"ok\",\"data\":[{\"messageId\":\"m1\",\"content\":\"您好\"},{\"messageId\":\"m2\",\"content\":\"在吗\"}]}");

            Assert.Equal(new[] { "m1", "m2" }, bean.Data.ConvertAll(d => d.MessageId));
            Assert.Equal("在吗", bean.Data[1].Content);
        }

        [Fact]
        public void Tag_RemarkRoundTrip_UnknownIdReadsAsNoTag()
        {
            Assert.Equal(new[] { "1", "2", "5", "3" }, TagBean.GetTagList().ConvertAll(t => t.TagId));
            var remark = TagBean.Create(TagBean.IdNeedChat).BuildRemark();

            Assert.Equal("待沟通", TagBean.ParserFromRemark(remark).TagData);
            Assert.Null(TagBean.Create("4"));
            Assert.Null(TagBean.ParserFromRemark(new ImRemark { RemarkJson = "{\"zpQyImTag\":\"4\"}" }));
            Assert.Null(TagBean.ParserFromRemark(new ImRemark { RemarkJson = "{\"other\":1}" }));
        }

        [Fact]
        public void Emoji_DefaultTableHasNinetyNumberedCodes()
        {
            var emoji = EmojiDataSource.GetEmojiList("default");

            Assert.Equal(90, emoji.Count);
            Assert.Equal("001[微笑]", emoji["[微笑]"]);
            Assert.Equal("090[不]", emoji["[不]"]);
        }

        [Fact]
        public void FontLib_DownloadCutOff_NothingCopiedToTipFolder()
        {
            var listener = Serve(out int port, ctx =>
            {
                ctx.Response.ContentLength64 = 100000;
                ctx.Response.OutputStream.Write(new byte[4096], 0, 4096);
                ctx.Response.OutputStream.Flush();
                ctx.Response.Abort();
            });
            string name = Guid.NewGuid().ToString("N") + ".ttf";

            bool ok = FontLib.DownloadFontLibFile("//127.0.0.1:" + port + "/font/" + name, ZPEncryptConfig.RESUME_FONT_PATH + name, ZPEncryptConfig.TIP_FONT_PATH + name);
            listener.Close();

            Assert.False(ok);
            Assert.False(File.Exists(ZPEncryptConfig.TIP_FONT_PATH + name));
        }

        [Fact]
        public void ResumeText_UnknownEscape_KeptAsWritten()
        {
            Assert.Equal(@"D:\q", CustomLayout.StrEscape(@"D:\q"));
        }
    }
}
