using System;
using System.Collections.Generic;
using System.Linq;
using WChatCPPWarpLib;
using WChatCPPWarpLib.Bean;
using WChatCPPWarpLib.PBBean;
using Xunit;

namespace Renveto.Tests.WChatCPPWarpLib
{
    /// <summary>
    /// WChatTest and WChatCpp on the native stand-in (libWChatCPPLib.dll.so beside the assemblies), whose store
    /// lives for the whole run. The harness logs in once as its own user; the clients stay static because the
    /// native side keeps their callbacks.
    /// </summary>
    [Collection("WChatCPPLib.Harness")]
    public class WChatCppTests
    {
        private static readonly ImUser Me = new ImUser("10000000000001", 2);
        private static readonly ImUser Peer = new ImUser("1083", 108);
        private static readonly WChatCpp Client = new WChatCpp();
        private static readonly List<string> Statuses = new List<string>();
        private static readonly List<string> Tips = new List<string>();
        private static readonly List<string> Out = new List<string>();

        private static readonly Lazy<WChatTest> Harness = new Lazy<WChatTest>(() =>
        {
            var test = WChatTest.Get();
            test.ImStatus = Statuses.Add;
            test.Tips = Tips.Add;
            test.ImOutInfo = Out.Add;
            test.Init();
            test.Login();
            return test;
        });

        [Fact]
        public void InitAndLogin_ConnectsOnceAndReportsConnection()
        {
            var test = Harness.Value;
            Assert.Equal(new[] { "InitComplete", "LoginSucceed" }, Statuses.Take(2));
            test.Login();
            Assert.Equal("already logined!!!", Tips[^1]);

            var infos = new List<Define.ConnectionInfo>();
            var code = -1;
            Client.RegConnectionCb(infos.Add);
            Client.Login(Me, "dev", "token", (c, m) => code = c);
            Assert.Equal(0, code);
            Assert.Equal(Define.ConnectionStatus.CONNECTED, infos[^1].Status);
        }

        [Fact]
        public void Login_EmptyImTokenRefused()
        {
            var code = 0;
            Client.Login(Me, "dev", "", (c, m) => code = c);
            Assert.Equal(ErrCode.IMTOKEN_IS_INVALID.Code(), code);
        }

        [Fact]
        public void SendMsg_ReadBackThroughHistoryAndTalkList()
        {
            var test = Harness.Value;
            test.SendMsg();
            Assert.Equal("SendMsg succeed", Tips[^1]);

            MsgList history = null;
            Client.GetHistoryMsgsAsync(Peer, -1, 10, (c, l) => history = l);
            var last = ImOrgMessage.Parser(history)[^1];
            Assert.Equal("hello,我是测试文本!!!", last.Text);
            Assert.Equal(Define.SendStatus.MSG_SENT, last.SendStatus);

            TalkList talks = null;
            Client.FetchTalksAsync(new[] { 2 }, 100, (c, t, unread) => talks = t);
            var talk = ImOrgTalk.From(talks).Single(t => t.OtherUser.Equals(Peer));
            Assert.Equal(last.LocalId, talk.LastMsg.LocalId);

            test.GetTalkFromId();
            Assert.Equal("GetTalkAsync succeed", Tips[^1]);
            Assert.Contains("\"lastMsg\"", Out[^1]);
        }

        [Fact]
        public void MsgToLoggedInUser_ArrivesThroughReceiveCallback()
        {
            _ = Harness.Value;
            var sender = new ImUser("20000000000002", 2);
            int code = -1;
            Msg received = null;
            Client.RegRecvMsgCb((c, m) => (code, received) = (c, m));
            Client.SendMsg(new ImOrgMessage { Sender = sender, To = Me, Text = "hi" }.Build(), (c, m) => { });

            Assert.Equal(ErrCode.SUCCEED.Code(), code);
            var msg = new ImOrgMessage(received);
            Assert.Equal(sender, msg.Sender);
            Assert.Equal("hi", msg.Text);
            Assert.True(msg.LocalId > 0);
        }

        [Fact]
        public void ContactBatch_CarriesRemark()
        {
            var test = Harness.Value;
            test.SetRemark();
            test.GetUserInfoBatchAsync();
            Assert.Equal("GetUserInfoBatchAsync###code:0;;count:2", Tips[^1]);

            ContactList contacts = null;
            Client.GetUserInfoBatchAsync(new List<ImUser> { Peer }, (c, l) => contacts = l);
            Assert.Equal("TestguestName", contacts.Contacts[0].RemarkName.ToStringUtf8());
            Assert.Equal("{\"invitation\":\"remarkInfoDemo\"}", contacts.Contacts[0].RemarkInfo.ToStringUtf8());
        }

        [Fact]
        public void Draft_StoredOnTalk()
        {
            var test = Harness.Value;
            test.DraftTest();
            Assert.Equal("UpdateDraftAsync ==>0", Tips[^1]);

            Talk talk = null;
            Client.GetTalkAsync(Peer, (c, t) => talk = t);
            Assert.Equal("hh", talk.Draft.ToStringUtf8());
        }

        [Fact]
        public void BatchCalls_RejectEmptyUserList()
        {
            Assert.Throws<ArgumentNullException>(() => Client.GetUserInfoBatchAsync(new List<ImUser>(), null));
        }

        [Fact]
        public void ConnectionInfo_KickOffWinsOverConnected()
        {
            var info = new Define.ConnectionInfo(ErrCode.YOU_HAVE_BEEN_KICKED_OFF.Code(), "", 3);
            Assert.Equal(Define.ConnectionStatus.KICK_OFF, info.Status);
        }
    }
}
