using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Renveto.Tests.DB;
using Renveto.ZPVIP.DB;
using WChatCPPWarpLib;
using WChatCPPWarpLib.Bean;
using WChatSDKLib.IM;
using WChatSDKLib.IM.Command;
using WChatSDKLib.IM.IMRefer;
using WChatSDKLib.IM.Interface;
using WChatSDKLib.IM.Msg;
using WChatSDKLib.IM.UserInfoData;
using WChatSDKLib.IM.Utils;
using Xunit;

namespace Renveto.Tests.IMSdk
{
    /// <summary>
    /// ImSdkMgr driven as 004's ImInitializer drives it, on the native stand-in. The stand-in keeps its stores, one
    /// login and one slot per callback for the whole run, so these tests share the collection of the 001 tests,
    /// log in as the same user (a switch ends back on it) and stay in one class (the SDK registers its callbacks
    /// once, at Init).
    /// </summary>
    [Collection("WChatCPPLib")]
    public class ImSdkTests
    {
        private static readonly ImUser Me = new ImUser("10000000000001", 2);

        private static readonly Lazy<ImSdkMgr> Sdk = new Lazy<ImSdkMgr>(() =>
        {
            if (DBUtils.DBPath == null && DBUtils.DBPubPath == null)
            {
                Environment.SetEnvironmentVariable("LOCALAPPDATA", Directory.CreateTempSubdirectory().FullName);
            }
            DBUtils.InitPrivateDB(Me.Id, "zenlelia_private_db");
            var sdk = ImSdkMgr.Get();
            sdk.Init(new ImAppConfig(Directory.CreateTempSubdirectory().FullName, "pcexe_cat", "1.5.3", "YOUR_IM_APP_KEY", false),
                new HostContext());
            Login(sdk);
            return sdk;
        });

        private static T Await<T>(Action<Action<T>> start)
        {
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            start(v => tcs.TrySetResult(v));
            Assert.True(tcs.Task.Wait(TimeSpan.FromSeconds(10)), "no callback");
            return tcs.Task.Result;
        }

        private static ImLogoutCode Logout(ImSdkMgr sdk)
        {
            return Await<ImLogoutCode>(done =>
            {
                AccountHelper.OnLogout onLogout = null;
                onLogout = c => { sdk.Account.LogoutEvents -= onLogout; done(c); };
                sdk.Account.LogoutEvents += onLogout;
                sdk.Account.Logout();
            });
        }

        private static void Login(ImSdkMgr sdk)
        {
            Await<bool>(done =>
            {
                AccountHelper.OnLoginSucceed onLogin = null;
                onLogin = () => { sdk.Account.LoginSucceedEvents -= onLogin; done(true); };
                sdk.Account.LoginSucceedEvents += onLogin;
                sdk.Account.Login();
            });
        }

        [Fact]
        public void LogoutThenLogin_RaiseAccountEventsAndConnectionStatus()
        {
            var sdk = Sdk.Value;
            Assert.True(sdk.IsLoginSucceed);
            var statuses = new List<Define.ConnectionStatus>();
            LinkApiHelper.OnConnectStatusChanged onStatus = s => { lock (statuses) statuses.Add(s); };
            sdk.LinkMgr.ConnectStatusListeners += onStatus;

            Assert.Equal(ImLogoutCode.ERR_CODE_USER_LOGOUT, Logout(sdk));
            Assert.False(sdk.IsLoginSucceed);

            Login(sdk);
            sdk.LinkMgr.ConnectStatusListeners -= onStatus;
            Assert.True(sdk.IsLoginSucceed);
            Assert.Equal(Me, sdk.CurUser);
            Assert.Equal(new[] { Define.ConnectionStatus.DISCONNECTED, Define.ConnectionStatus.CONNECTING, Define.ConnectionStatus.CONNECTED }, statuses);
        }

        [Fact]
        public void SendText_ResultTalkListChangeAndHistory()
        {
            var sdk = Sdk.Value;
            var peer = new ImUser("30000000000001", 2);
            int saved = -1, sent = -1;
            var msg = new ImTextMsg("hello");
            var listener = new Listener { Saved = (m, c) => saved = c, Sent = (m, c) => sent = c };
            var talk = Await<ImTalk>(done =>
            {
                listener.TalksChanged = talks =>
                {
                    var t = talks?.FirstOrDefault(x => peer.Equals(x.OtherUser));
                    if (t?.LastMsg?.SendStatus == Define.SendStatus.MSG_SENT) done(t);
                };
                sdk.Chat.RegTalkListChangedListener(listener);
                sdk.Messenger.SendMsg(msg, peer, listener);
            });
            sdk.Chat.UnRegTalkListChangedListener(listener);

            Assert.Equal(0, saved);
            Assert.Equal(0, sent);
            Assert.Equal(Define.SendStatus.MSG_SENT, msg.SendStatus);
            Assert.True(msg.LocalId > 0 && msg.MsgId > 0);
            Assert.Equal(msg.LocalId, talk.LastMsg.LocalId);

            var history = Await<List<ImMessage>>(done =>
                sdk.Messenger.FetchHistoryMessages(peer, 0, 10, new Listener { History = (l, c) => done(l) }));
            var last = Assert.IsType<ImTextMsg>(history.Last());
            Assert.Equal("hello", last.Msg);
            Assert.Equal(msg.LocalId, last.LocalId);
            Assert.True(last.IsSendBySelf);
        }

        [Fact]
        public void ReceivedText_CountsUnreadInRecentTalksUntilAck()
        {
            var sdk = Sdk.Value;
            var other = new ImUser("30000000000002", 2);
            var received = Await<ImMessage>(done =>
            {
                var listener = new Listener { Received = (m, c) => { if (c == 0 && other.Equals(m.Sender)) done(m); } };
                sdk.Messenger.RegReceiveMsgCallback(listener);
                new WChatCpp().SendMsg(new ImOrgMessage { Sender = other, To = Me, Text = "hi" }.Build(), (c, m) => { });
                sdk.Messenger.UnRegReceiveMsgCallback(listener);
            });
            var text = Assert.IsType<ImTextMsg>(received);
            Assert.Equal("hi", text.Msg);
            Assert.False(text.IsSendBySelf);

            var (unread, talks) = Await<(int, List<ImTalk>)>(done =>
                sdk.Chat.FetchRecentTalks(100, new Listener { Talks = (c, t, n) => done((n, t)) }));
            Assert.Equal(1, talks.Single(t => other.Equals(t.OtherUser)).UnreadMsgCount);
            Assert.Equal(talks.Sum(t => t.UnreadMsgCount), unread);

            var changed = new Listener();
            var acked = Await<ImTalk>(done =>
            {
                changed.TalksChanged = l => { var t = l?.FirstOrDefault(x => other.Equals(x.OtherUser)); if (t != null) done(t); };
                sdk.Chat.RegTalkListChangedListener(changed);
                sdk.Chat.AckTalkShow(other);
            });
            sdk.Chat.UnRegTalkListChangedListener(changed);
            Assert.Equal(0, acked.UnreadMsgCount);
        }

        [Fact]
        public void AccountSwitch_MessageEachWayWaitsUnreadForItsReceiver()
        {
            var sdk = Sdk.Value;
            var other = new ImUser("30000000000007", 2);
            int Send(string text, ImUser to) =>
                Await<int>(done => sdk.Messenger.SendMsg(new ImTextMsg(text), to, new Listener { Sent = (m, c) => done(c) }));
            List<ImMessage> Page(ImUser with, Action<ImUser, IFetchHistoryMsgListener> fetch) =>
                Await<List<ImMessage>>(done => fetch(with, new Listener { History = (l, c) => done(l) }));
            void SwitchTo(ImUser user) { Logout(sdk); HostContext.User = user; Login(sdk); }

            Assert.Equal(0, Send("hello", other));
            SwitchTo(other);
            try
            {
                var talk = Await<ImTalk>(done => sdk.Chat.FetchTalk(Me, (t, c) => done(t)));
                Assert.Equal(1, talk.UnreadMsgCount);
                Assert.Equal(0, Send("hi", Me));
                // The first unread page keeps the unread message that the own reply follows.
                var page = Page(Me, (u, l) => sdk.Messenger.FetchFirstPageHistoryMessages(u, 1, l));
                Assert.Equal(new[] { "hello", "hi" }, page.Select(m => Assert.IsType<ImTextMsg>(m).Msg));
                Assert.False(page[0].IsSendBySelf);
            }
            finally
            {
                SwitchTo(Me);
            }
            var back = Assert.IsType<ImTextMsg>(Page(other, (u, l) => sdk.Messenger.FetchHistoryMessages(u, 0, 10, l)).Last());
            Assert.Equal("hi", back.Msg);
            Assert.False(back.IsSendBySelf);
        }

        [Fact]
        public void UpdateDraft_KeptWhenOnlyTimeUpdated()
        {
            var sdk = Sdk.Value;
            var peer = new ImUser("30000000000003", 2);

            Assert.Equal(0, Await<int>(done => sdk.Chat.UpdateDraft(peer, ImDraft.BuildTextDraft("draft"), (c, u) => done(c))));
            Assert.Equal(0, Await<int>(done => sdk.Chat.OnlyUpdateDraftTime(peer, 12345, (c, u) => done(c))));

            var talk = Await<ImTalk>(done => sdk.Chat.FetchTalk(peer, (t, c) => done(t)));
            Assert.Equal("draft", Assert.IsType<DraftContentText>(talk.Draft.Content).Text);
            Assert.Equal(12345, talk.Draft.UpdateTime);
        }

        [Fact]
        public void UpdateRemark_ReadBackThroughContactBatch()
        {
            var sdk = Sdk.Value;
            var peer = new ImUser("30000000000004", 2);
            var remark = new ImRemark { RemarkName = "Tom", RemarkJson = "{\"zpQyImTag\":\"1\"}" };

            Assert.Equal(0, Await<int>(done => sdk.Contact.UpdateRemarkInfo(peer, remark, (c, m) => done(c))));
            var (code, contacts) = Await<(int, List<ImContact>)>(done =>
                sdk.Contact.FetchContactBatch(new List<ImUser> { peer }, (c, l) => done((c, l))));

            Assert.Equal(0, code);
            var contact = Assert.Single(contacts);
            Assert.Equal<ImUser>(peer, contact.User);
            Assert.Equal("Tom", contact.Remark.RemarkName);
            Assert.Equal(remark.RemarkJson, contact.Remark.RemarkJson);
        }

        [Fact]
        public void VideoCallToSelf_ArrivesAsImCallCmdThatPacksBack()
        {
            var sdk = Sdk.Value;
            var listener = new Listener();
            var cmd = Await<ImCommand>(done =>
            {
                listener.Command = done;
                sdk.Command.RegReceiveImCommandListener(listener);
                sdk.Command.VideoCall(Me, "room1", "video", "ext", (c, m, s) => Assert.Equal(0, c));
            });
            sdk.Command.UnRegReceiveImCommandListener(listener);

            var call = Assert.IsType<ImCallCmd>(cmd);
            Assert.Equal(ImCmdTypes.Call, call.Name);
            Assert.Equal("room1", call.RoomId);
            Assert.Equal("video", call.CallType);
            Assert.Equal(Me.Id, call.SenderId);

            var packed = new JObject();
            call.PrePack(packed);
            var back = new ImCallCmd();
            back.PreUnPack(packed);
            Assert.Equal("room1", back.RoomId);
            Assert.Equal(Me.Id, back.SenderId);
        }

        [Fact]
        public void PriorityQueue_KeepsTasksWithSameTimeAndCode()
        {
            var queue = new PriorityMessageQueue();
            queue.Add(new Message { What = 1 });
            queue.Add(new Message { What = 1 });
            Assert.Equal(2, queue.Count);
        }

        [Fact]
        public void Captcha_FetchedThenCheckedOnce()
        {
            var request = Sdk.Value.Request;
            var (code, captcha) = Await<(int, CaptchaInfo)>(done => request.FetchCaptchaV2((c, m, info) => done((c, info))));
            Assert.Equal(0, code);
            Assert.False(string.IsNullOrEmpty(captcha.PicBase64Data));

            Assert.Equal(0, Await<int>(done => request.CheckCaptchaV2("abcd", captcha.ResponseId, (c, m, s) => done(c))));
            Assert.Equal(ErrCode.API_VALIDATE_CAPTCHA_FAIL.Code(),
                Await<int>(done => request.CheckCaptchaV2("abcd", captcha.ResponseId, (c, m, s) => done(c))));
        }

        [Fact]
        public void ReferCache_KeepsNewestReferPerUser()
        {
            _ = Sdk.Value;
            var user = new ImUser("30000000000005", 2);
            var now = TimeUtils.CurrentTimeMillis();

            ImSdkMgr.ReferMgr.UpdateRefer(user, "{\"invitation\":{\"source\":2,\"id\":\"123\",\"title\":\"Job\"}}", now, 1);
            ImSdkMgr.ReferMgr.UpdateRefer(user, "{\"invitation\":{\"id\":\"456\"}}", now - 60000, 1);
            var refer = JObject.Parse(ImSdkMgr.ReferMgr.GetReferStrUnEmpty(user));
            var other = new ImUser("30000000000006", 2);
            var none = JObject.Parse(ImSdkMgr.ReferMgr.GetReferStrUnEmpty(other));
            ImSdkMgr.ReferMgr.GetReferStrUnEmpty(other, "{\"invitation\":{\"id\":\"789\"}}");
            var sent = JObject.Parse(ImSdkMgr.ReferMgr.GetReferStrUnEmpty(other));

            Assert.Equal("123", (string)refer["id"]);
            Assert.Equal("Job", (string)refer["title"]);
            Assert.Equal("c1", (string)refer["flow_source"]["channel_id"]);
            Assert.Equal("", (string)none["id"]);
            Assert.Equal("789", (string)sent["id"]);
        }

        // A database without the ReferData table, so that the refer query throws.
        private class NoTableRefers : IMReferDataDB<IMReferManagerData>
        {
            public NoTableRefers() { db = TestDb.ClientOn(Path.Combine(Directory.CreateTempSubdirectory().FullName, "empty.db")); }
        }

        [Fact]
        public void ReferQuery_FailureLeavesLaterQueriesWorking()
        {
            _ = Sdk.Value;

            Assert.ThrowsAny<Exception>(() => new NoTableRefers().QueryDataWithIDAndSource("1", "2"));
            Assert.True(TestDb.LockFree(), "refer query kept the lock");
        }

        [Fact]
        public void UserData_FetchedFromNetOnlyWhenMissingOrStale()
        {
            _ = Sdk.Value;
            var calls = new List<string>();
            ImSdkMgr.UserDataMgr.RegFetcher((uid, cb) =>
            {
                calls.Add(uid);
                var time = uid == "stale" ? DateTime.Now.AddDays(-2) : DateTime.Now;
                cb(true, new List<UserData> { new UserData { userID = uid, userName = "Tom", dataTime = time.ToString("yyyy-MM-dd HH:mm:ss") } });
            });
            string Name(string id) => Await<UserData>(done => ImSdkMgr.UserDataMgr.FetchUserInfo(new ImUser(id, 2), d => done(d))).userName;

            Assert.Equal("Tom", Name("fresh"));
            Assert.Equal("Tom", Name("fresh"));
            Assert.Equal("Tom", Name("stale"));
            Assert.Equal("Tom", Name("stale"));
            Assert.Equal(new[] { "fresh", "stale", "stale" }, calls);
        }

        internal class HostContext : IImAppContext
        {
            internal static ImUser User = Me;
            public void FetchImToken(ImAppContextHelper.ImAuthCb cb) => cb(new ImAuthInfo(User, "dev", "token"));
            public bool IsNetAvailable() => true;
            public Define.ServerType GetServerType() => Define.ServerType.TEST;
            public void SetNetAvailableListener(INetAvailableListener listener) { }
            public FlowSource getDefaultFlowSource() => new FlowSource { channel_id = "c1" };
        }

        private class Listener : ISendMsgListener, ITalkListChangedListener, IReceiveMsgListener, IFetchHistoryMsgListener,
            RecentTalksFetchListener, IReceiveImCommandListener
        {
            public Action<ImMessage, int> Saved, Sent, Received;
            public Action<List<ImTalk>> TalksChanged;
            public Action<List<ImMessage>, int> History;
            public Action<int, List<ImTalk>, int> Talks;
            public Action<ImCommand> Command;

            public void OnAfterSaveMsg(ImMessage msg, int errCode) => Saved?.Invoke(msg, errCode);
            public void OnSendMsgResult(ImMessage msg, int errCode) => Sent?.Invoke(msg, errCode);
            public void OnReceiveMsg(ImMessage msg, int errCode) => Received?.Invoke(msg, errCode);
            public void OnTalkListChanged(int retCode, List<ImTalk> talks) => TalksChanged?.Invoke(talks);
            public void OnFetchHistoryMsg(List<ImMessage> messages, int retCode) => History?.Invoke(messages, retCode);
            public void OnFetchRecentTalks(int retCode, List<ImTalk> talks, int unReadCount) => Talks?.Invoke(retCode, talks, unReadCount);
            public void OnReceivedImCommand(ImCommand cmd) => Command?.Invoke(cmd);
        }
    }
}
