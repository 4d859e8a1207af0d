using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;
using Prism.Events;
using Prism.Ioc;
using Renveto.IMUILib;
using Renveto.IMUILib.Chat.Data.Tag;
using Newtonsoft.Json.Linq;
using Renveto.IMUILib.Chat.Helpers;
using Renveto.IMUILib.Chat.Interfaces;
using Renveto.IMUILib.Chat.Messages;
using Renveto.IMUILib.Chat.Models;
using Renveto.IMUILib.ImSdk.Msgs;
using Renveto.IMUILib.Events;
using Renveto.IMUILib.Interfaces;
using Renveto.IMUILib.List.Interfaces;
using Renveto.IMUILib.List.Models;
using Renveto.IMUILib.List.ViewModels;
using Renveto.IMUILib.ImSdk.Cache;
using Renveto.IMUILib.position;
using Renveto.ZPVIP.Utils;
using WChatCPPWarpLib.Bean;
using Renveto.Tests.IMUILib;
using Unity;
using WChatCPPWarpLib.PBBean;
using WChatSDKLib.IM;
using WChatSDKLib.IM.Interface;
using WChatSDKLib.IM.Msg;
using Xunit;

namespace Renveto.Tests.IMUILibUI
{
    /// <summary>
    /// 004's module, page and list view-models, as far as their paths touch no WPF type: the chat head, chat and
    /// input view-models hold WPF values (Visibility, FontFamily, FlowDocument), so recording managers stand in for
    /// them. The SDK is started by the IMUILib tests' start-up (same collection).
    /// </summary>
    [Collection("WChatCPPLib")]
    public class IMUILibUITests
    {
        private static void StartSdk() => _ = ImStartTests.Started.Value;

        private static ImTalk Talk(string id, ulong updateTime, long unread = 0, string remark = "", int deleted = 0)
        {
            return new ImTalk(new Talk
            {
                OtherId = ByteString.CopyFromUtf8(id), OtherSource = 2, TalkType = 2, TalkLocalId = -1,
                TalkUpdateTime = updateTime, UnreadMsgCount = unread, ContactInfoReady = 1, IsDeleted = deleted,
                Contact = new Contact { UserId = ByteString.CopyFromUtf8(id), UserSource = 2, UserName = ByteString.CopyFromUtf8("u" + id), RemarkInfo = ByteString.CopyFromUtf8(remark) }
            });
        }

        private class Managers : IChatHeadManager, IChatManager, IChatInputManager
        {
            public readonly List<string> Calls = new List<string>();
            public void CurrentChatUser(ChatUserInfo userInfo) => Calls.Add("user " + userInfo.id);
            public void ExpandHandleCallBack(AddEventHandle _ExpandHandle) { }
            public void ClearHeadData() { }
            public void SelectTalk(ImTalk talk, string username, string header) => Calls.Add("talk " + talk.OtherUser.Id + " " + username + " " + header);
            public void SendTextMessage(string msg) { }
            public void UpdateUserRemarkInfo(ImRemark remark, UpdateDataRemarkFinish finishDelegate) { }
        }

        private class PageManager : IIMPageManager
        {
            public readonly List<string> Selected = new List<string>();
            public void SelectCurrentTalk(ChatUserInfo userInfo) => Selected.Add(userInfo.id);
        }

        private class TipRecorder : IReceiveInterviewTip
        {
            public readonly List<string> Tips = new List<string>();
            public void OnInsertInterviewTipCallBack(string userId, CustomRichTextModel richModel) => Tips.Add(userId + " " + richModel.TipType);
        }

        private class Listener : ISendMsgListener, IFetchHistoryMsgListener
        {
            public Action Done;
            public List<ImMessage> History;
            public void OnAfterSaveMsg(ImMessage msg, int errCode) { }
            public void OnSendMsgResult(ImMessage msg, int errCode) => Done();
            public void OnFetchHistoryMsg(List<ImMessage> messages, int retCode) { History = messages; Done(); }
        }

        private class Registry : IContainerRegistry
        {
            public readonly UnityContainer Container = new UnityContainer();
            public void Register(Type from, Type to) => Container.RegisterType(from, to);
            public void RegisterSingleton(Type from, Type to) => Container.RegisterSingleton(from, to);
        }

        [Fact]
        public void PageViewModel_SelectCurrentTalk_ReachesHeadChatInputThenPublishes()
        {
            var managers = new Managers();
            var ea = new EventAggregator();
            ea.GetEvent<SelectChatEvent>().Subscribe(u => managers.Calls.Add("event " + u.id));
            var page = new IMPageViewModel(managers, ea) { ChatManager = managers, ChatInputManager = managers };

            page.SelectCurrentTalk(new ChatUserInfo { tTalk = Talk("50000000000001", 1), id = "50000000000001", userName = "张三", Header = "h.png" });

            Assert.Equal(new[] { "user 50000000000001", "talk 50000000000001 张三 h.png", "user 50000000000001", "event 50000000000001" }, managers.Calls);
        }

        [Fact]
        public void Module_RegisterTypes_InterfacesShareOneSingletonEach()
        {
            StartSdk();
            var registry = new Registry();
            var container = registry.Container;
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            new IMModule().RegisterTypes(registry);
            var managers = new Managers();
            container.RegisterInstance<IChatHeadManager>(managers);
            container.RegisterInstance<IChatManager>(managers);
            container.RegisterInstance<IChatInputManager>(managers);

            var page = container.Resolve<IIMPageManager>();
            Assert.IsType<IMPageViewModel>(page);
            Assert.Same(page, container.Resolve<IIMPageManager>());
            var list = container.Resolve<IIMListManager>();
            Assert.Same(list, container.Resolve<IMListViewModel>());
        }
    
        [Fact]
        public void ListViewModel_NewestFirst_FiltersAndOpenChat()
        {
            StartSdk();
            var ids = new[] { "51000000000001", "51000000000002", "51000000000003" };
            ImSdkMgr.ReferMgr.UpdateRefer(new ImUser(ids[2], 2), "{\"invitation\":{\"source\":2,\"id\":\"7101\"}}", DateUtil.CurrentTimeMillis(), 1);
            var page = new PageManager();
            var ea = new EventAggregator();
            var list = new IMListViewModel(page, ea);
            string[] Mine() => list.ChatList.Select(c => c.id).Where(ids.Contains).ToArray();

            ImChatDataSource.Instance.OnTalkListChanged(0, new List<ImTalk> { Talk(ids[0], 100), Talk(ids[1], 300, 2, "{\"zpQyImTag\":\"1\"}"), Talk(ids[2], 200) });
            Assert.Equal(new[] { ids[1], ids[2], ids[0] }, Mine());
            list.OnlyUnread = true;
            Assert.Equal(new[] { ids[1] }, Mine());
            list.OnlyUnread = false;
            list.TagIndex = 1;
            Assert.Equal(new[] { ids[1] }, Mine());
            list.TagIndex = 0;
            list.Position = new Positionlist { infoId = 7101 };
            Assert.Equal(new[] { ids[2] }, Mine());
            list.Position = null;

            ea.GetEvent<NotificationOpenChatEvent>().Publish(ids[0]);
            Assert.Equal(new[] { ids[0] }, page.Selected);
            // A change of the list keeps the selected chat without opening it again.
            ImChatDataSource.Instance.OnTalkListChanged(0, new List<ImTalk> { Talk(ids[0], 400) });
            Assert.Equal(ids[0], list.SelectedChat.id);
            Assert.Equal(ids[0], Mine()[0]);
            Assert.Single(page.Selected);

            ImChatDataSource.Instance.OnTalkListChanged(0, ids.Select(id => Talk(id, 0, deleted: 1)).ToList());
            Assert.Empty(Mine());
        }
    
        [Fact]
        public void ListViewModel_TagFilter_ShowsChatOnceTheTagIsChosen() => ImStartTests.LoggedIn(() =>
        {
            var peer = new ImUser("51000000000004", 2);
            var list = new IMListViewModel(new PageManager(), new EventAggregator()) { TagIndex = 1 };
            bool Shown() => list.ChatList.Any(c => c.id == peer.Id);
            ImStartTests.ChatsChangeUntil(() => peer.Equals(ImChatDataSource.Instance.LastUnReadChat?.OtherUser),
                () => ImStartTests.Send(peer, "text", new JObject { { "type", "text" }, { "msg", "你好" } }));
            Assert.False(Shown());
            // As the chat input's tag list sets it: a remark carrying the tag, with no message after it.
            ImStartTests.ChatsChangeUntil(Shown, () => ImSdkMgr.Get().Contact.UpdateRemarkInfo(peer, TagBean.Create("1").BuildRemark(), (c, m) => { }));
        });

        // IMChatViewModel holds Visibility fields, so it cannot be loaded here: its history and send paths are
        // followed through the SDK on the native stand-in and the chat's own message conversion and interview tip.
        [Fact]
        public void ChatHistory_BecomesChatMessages_InterviewTipOnceBothSidesWrote() => ImStartTests.LoggedIn(() =>
        {
            var peer = new ImUser("52000000000001", 2);
            ImStartTests.Send(peer, "text", new JObject { { "type", "text" }, { "msg", "您好" } });
            ImStartTests.Send(peer, "tip", new JObject { { "type", "tip" }, { "text", "提示" },
                { "extra", "{\"richtext_format\":{\"richtext\":\"对方查看了简历\",\"format\":[{\"linktext\":\"查看\",\"url\":\"https://x.example/a\"}]}}" } });
            var listener = new Listener();
            ImStartTests.Await(done => { listener.Done = done; ImSdkMgr.Get().Messenger.SendMsg(new ImTextMsg("好的"), peer, listener); });
            ImStartTests.Await(done => { listener.Done = done; ImSdkMgr.Get().Messenger.FetchHistoryMessages(peer, -1, 20, listener); });

            var messages = IMMessageConverter.Converter(new IMChatUser { User = peer }, listener.History);
            Assert.Equal(new[] { "好的", "您好" }, messages.Where(m => !(m is IMTipMessage)).Select(m => m.Text).OrderBy(t => t));
            var tip = Assert.IsType<IMTipMessage>(messages.Single(m => m is IMTipMessage));
            Assert.Equal("对方查看了简历", tip.TipText);
            Assert.Equal("查看", tip.clickFormat.linktext);
            var mine = IMMessageConverter.FindUIMessage(messages, messages.Single(m => m.Text == "好的").Message);
            Assert.True(mine.SendSuccess);

            var recorder = new TipRecorder();
            var helper = new IMVideoInterviewTipHelper(peer.Id, recorder);
            helper.ViewTipPageShow(messages.Where(m => m != mine).ToList());
            Assert.Empty(recorder.Tips);
            helper.JudgeNewMsg(mine, messages);
            helper.JudgeNewMsg(mine, messages);
            Assert.Equal(new[] { peer.Id + " CustomTipType_Video" }, recorder.Tips);
        });
    }
}
