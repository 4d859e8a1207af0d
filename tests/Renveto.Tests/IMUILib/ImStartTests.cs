using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Google.Protobuf;
using Newtonsoft.Json.Linq;
using Renveto.IMUILib.ImSdk;
using Renveto.IMUILib.ImSdk.Cache;
using Renveto.IMUILib.position;
using Renveto.IMUILib.SystemMsg.DB;
using Renveto.IMUILib.SystemMsg.Events;
using Renveto.IMUILib.SystemMsg.Models;
using Renveto.IMUILib.SystemMsgr;
using Renveto.IMUILib.Utils;
using Renveto.ZPVIP.DB;
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.Utils;
using WChatCPPWarpLib;
using WChatCPPWarpLib.Bean;
using WChatCPPWarpLib.PBBean;
using WChatSDKLib.IM;
using WChatSDKLib.IM.IMRefer;
using WChatSDKLib.IM.Interface;
using WChatSDKLib.IM.Msg;
using Xunit;

namespace Renveto.Tests.IMUILib
{
    /// <summary>
    /// 004's IM start-up on the native stand-in. The SDK is a per-process singleton shared with the 002 tests (same
    /// collection, same user, same host context): it is started once with a context that hands out an IM token, as
    /// the program's own context would get it from the server, then ImInitializer.Init runs as the program calls it.
    /// A test that needs the SDK logged in logs in and, if it did, logs out again, so the 002 tests find it as they left it.
    /// </summary>
    [Collection("WChatCPPLib")]
    public class ImStartTests
    {
        internal static readonly ImUser Me = new ImUser("10000000000001", 2);

        internal static readonly Lazy<bool> Started = new Lazy<bool>(() =>
        {
            Storage.Init();
            ImSdkMgr.Get().Init(new ImAppConfig(Directory.CreateTempSubdirectory().FullName, "pcexe_cat", "1.5.3", "YOUR_IM_APP_KEY", false),
                new IMSdk.ImSdkTests.HostContext());
            ImInitializer.Init();
            SystemMessageManager.GetInstance().Init();
            return true;
        });

        internal static void Await(Action<Action> start)
        {
            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            start(() => tcs.TrySetResult(true));
            Assert.True(tcs.Task.Wait(TimeSpan.FromSeconds(10)), "no callback");
        }

        internal static void LoggedIn(Action body)
        {
            _ = Started.Value;
            var account = ImSdkMgr.Get().Account;
            bool login = !ImSdkMgr.Get().IsLoginSucceed;
            AccountHelper.OnLoginSucceed onLogin = null;
            if (login) Await(done => { account.LoginSucceedEvents += onLogin = () => done(); account.Login(); });
            account.LoginSucceedEvents -= onLogin;
            try
            {
                body();
            }
            finally
            {
                AccountHelper.OnLogout onLogout = null;
                if (login) Await(done => { account.LogoutEvents += onLogout = c => done(); account.Logout(); });
                account.LogoutEvents -= onLogout;
            }
        }

        internal static void Send(ImUser from, string type, JObject content)
        {
            var msg = new ImOrgMessage { Sender = from, To = Me, Text = "" }.Build();
            msg.ContentType = ByteString.CopyFromUtf8(type);
            msg.Content = ByteString.CopyFromUtf8(content.ToString());
            new WChatCpp().SendMsg(msg, (c, m) => { });
        }

        // Runs act, then waits until the chat list has changed so that check holds.
        internal static void ChatsChangeUntil(Func<bool> check, Action act)
        {
            Action onChange = null;
            Await(done => { ImChatDataSource.Instance.DataChangeCbs += onChange = () => { if (check()) done(); }; act(); });
            ImChatDataSource.Instance.DataChangeCbs -= onChange;
        }

        [Fact]
        public void Init_SysMsgToMe_ParsedStoredAndRaised() => LoggedIn(() =>
        {
            var id = Guid.NewGuid().ToString("N");
            var tcs = new TaskCompletionSource<ReceivedMessageEventArgs>(TaskCreationOptions.RunContinuationsAsynchronously);
            ReceivedMessageEventHandler onMessage = (s, e) => { if (e.Message.Id == id) tcs.TrySetResult(e); };
            SystemMessageManager.GetInstance().ReceivedMessage += onMessage;

            Send(new ImUser("40000000000001", 2), "ZPPC_SysMsg", new JObject
            {
                { "type", "ZPPC_SysMsg" }, { "tid", 100 },
                { "msg", new JObject { { "id", id }, { "time", 1700000000000L }, { "title", "面试提醒" }, { "nSound", true }, { "enforceRemind", "1" } } }
            });
            Assert.True(tcs.Task.Wait(TimeSpan.FromSeconds(10)), "no system message");
            SystemMessageManager.GetInstance().ReceivedMessage -= onMessage;

            var message = tcs.Task.Result.Message;
            Assert.Equal("面试提醒", message.Title);
            Assert.True(message.NSound && message.EnforceRemind && message.BStore && message.UnRead);
            var stored = SystemMessageDB.QueryablePage(1, 1, true, 1700000000001L).Single();
            Assert.Equal(id, stored.Id);
            Assert.Equal(1700000000000L, stored.Time);
        });

        [Fact]
        public void ChatDataSource_UnreadAfterMessageToMe_ClearedByAck() => LoggedIn(() =>
        {
            var peer = new ImUser("40000000000002", 2);
            var source = ImChatDataSource.Instance;
            var notices = new List<ImMessage>();
            Action<ImMessage> onNotice = m => { lock (notices) notices.Add(m); };
            NotifyUtil.UnReadMessageNotified += onNotice;
            int total = source.TotalUnreadCount;

            ChatsChangeUntil(() => peer.Equals(source.LastUnReadChat?.OtherUser),
                () => Send(peer, "text", new JObject { { "type", "text" }, { "msg", "你好" } }));
            Assert.Equal(1, source.LastUnReadChat.UnreadMsgCount);
            Assert.Equal(total + 1, source.TotalUnreadCount);
            lock (notices) Assert.Equal("你好", Assert.IsType<ImTextMsg>(notices.Last()).Msg);

            ChatsChangeUntil(() => !source.LastUnReadChats.Any(c => peer.Equals(c.OtherUser)),
                () => ImSdkMgr.Get().Chat.AckTalkShow(peer));
            NotifyUtil.UnReadMessageNotified -= onNotice;
            Assert.Equal(total, source.TotalUnreadCount);
        });

        [Fact]
        public async Task Positions_CachedInDb_GiveJobNameOfChatRefer()
        {
            _ = Started.Value;
            PositionDataSource.Instance();
            PositionLocalData.Instance().InsentPositionLocalData(new List<Positionlist>
            {
                new Positionlist { infoId = 7001, title = "厨师" }, new Positionlist { infoId = 7002, title = "司机" }
            });
            PositionDataSource.dictionary.Clear();
            var user = new ImUser("40000000000003", 2);
            ImSdkMgr.ReferMgr.UpdateRefer(user, "{\"invitation\":{\"source\":2,\"id\":\"7002\"}}", DateUtil.CurrentTimeMillis(), 1);
            var chat = new ImChatBean(new ImTalk(new Talk { OtherId = ByteString.CopyFromUtf8(user.Id), OtherSource = 2, TalkLocalId = -1 }));

            Assert.Equal("司机", await chat.FetchJobName());
            Assert.Equal(2, PositionDataSource.dictionary.Count);
        }
    }

    /// <summary>
    /// Files go under a temporary LOCALAPPDATA, the user's database is the one the 002 tests use, and the program's
    /// logger (registered by the app) is replaced by one that drops everything.
    /// </summary>
    internal static class Storage
    {
        private static readonly Lazy<bool> Done = new Lazy<bool>(() =>
        {
            if (Environment.GetEnvironmentVariable("LOCALAPPDATA") == null)
            {
                Environment.SetEnvironmentVariable("LOCALAPPDATA", Directory.CreateTempSubdirectory().FullName);
            }
            DBUtils.InitPrivateDB(ImStartTests.Me.Id, "zenlelia_private_db");
            if (ServiceProvider.GetService<ILogger>() == null)
            {
                ServiceProvider.AddService(typeof(ILogger), new NullLogger());
            }
            return true;
        });

        public static void Init() { _ = Done.Value; }

    }
}
