using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Google.Protobuf;
using Renveto.IMUILib.SystemMsg.Events;
using Renveto.IMUILib.SystemMsg.Models;
using Renveto.ZPVIP.DB;
using Renveto.ZPVIP.Notification;
using Renveto.ZPVIP.Notification.Convertor;
using Renveto.ZPVIP.Notification.Handler;
using Renveto.ZPVIP.Notification.Message;
using Renveto.ZPVIP.Notification.Models;
using WChatCPPWarpLib;
using WChatCPPWarpLib.Bean;
using WChatCPPWarpLib.PBBean;
using WChatSDKLib.IM;
using WChatSDKLib.IM.Msg;
using WChatSDKLib.IM.UserInfoData;
using Xunit;

namespace Renveto.Tests.Notification
{
    /// <summary>
    /// 013's notifications where no WPF type is reached: IM and system messages converted into notification models,
    /// filtered by the settings keys of the public key-value store and passed through NotifyWaitHandler (a process-wide
    /// singleton, so the tests stay in one class).
    /// </summary>
    public class NotificationTests
    {
        private static readonly ImUser Me = new ImUser("10000000000001", 2);

        private readonly List<NotifyMessageBase> handled = new List<NotifyMessageBase>();

        public NotificationTests()
        {
            if (DBUtils.DBPubPath == null)
            {
                Environment.SetEnvironmentVariable("LOCALAPPDATA", Directory.CreateTempSubdirectory().FullName);
            }
            NotifyWaitHandler.Get().registerHandle(n => { lock (handled) handled.Add(n); });
        }

        private List<NotifyMessageBase> HandledAfter(int count, int timeoutMs = 5000)
        {
            SpinWait.SpinUntil(() => { lock (handled) return handled.Count >= count; }, timeoutMs);
            lock (handled) return new List<NotifyMessageBase>(handled);
        }

        // The last message of a talk record, as ImChatDataSource hands it to MsgNotifyHelper's unread notice.
        private static ImMessage ReceivedText(ImUser from, long msgId, string text)
        {
            var msg = new ImOrgMessage { Sender = from, To = Me, Text = text }.Build();
            msg.MsgId = msgId;
            var talk = new Talk { OtherId = ByteString.CopyFromUtf8(from.Id), OtherSource = from.Source, UnreadMsgCount = 1, LastMsgId = msgId, LastMsg = msg };
            return new ImTalk(talk).LastMsg;
        }

        [Fact]
        public void ReceivedChat_BecomesChatNotification_LastOfABurstShown()
        {
            var msg = ReceivedText(new ImUser("50000000000001", 2), 9001, "在吗");
            var user = new UserData { userName = "张三", cUid = "c42" };

            var info = Assert.IsType<NotifyMessageModel>(new ImMessageConvertor(user).Convert(msg));
            Assert.Equal(NotifyType.IM, info.Type);
            Assert.Equal("9001", info.Id);
            Assert.Equal("张三", info.Title);
            Assert.Equal("在吗", info.Content);
            Assert.Equal("zpvip://native/main/im?data=c42", info.RouterURI);

            var later = new NotifyMessageModel { Type = NotifyType.IM, Id = "2" };
            NotifyWaitHandler.Get().addMergeNotify(info);
            NotifyWaitHandler.Get().addMergeNotify(later);
            Assert.Equal(new NotifyMessageBase[] { later }, HandledAfter(1));
            Thread.Sleep(1500);
            Assert.Single(HandledAfter(2, 0));
        }

        [Fact]
        public void SystemMessage_ThroughManager_BecomesSystemNotification_NextWaitsUntilClosed()
        {
            Settings(("is_push_tip", true), ("is_visitor_tip", true));
            var message = new SystemMessage { Id = "s1", Biz = "interview", NTitle = "面试提醒", NDesc = "明天10点面试", NRouter = "zpvip://native/main/im?data=c7" };

            ZPNoticationManager.OnReceivedSystemMessage(null, new ReceivedMessageEventArgs(message));
            var info = Assert.IsType<NotifySystemModel>(Assert.Single(HandledAfter(1)));
            Assert.Equal((NotifyType.SYSTEM_MSG, "s1", "interview", "面试提醒", "明天10点面试", "zpvip://native/main/im?data=c7"),
                (info.Type, info.Id, info.Biz, info.Title, info.Content, info.RouterURI));

            var visitors = new NotifyVisitorsModel { Type = NotifyType.VISITORS, NotifyNum = 3 };
            NotifyToastMessage.ShowMessage(visitors);
            Thread.Sleep(1500);
            Assert.Single(HandledAfter(2, 0));

            NotifyWaitHandler.Get().closedNotify(info);
            Assert.Equal(new NotifyMessageBase[] { info, visitors }, HandledAfter(2));
            NotifyWaitHandler.Get().closedNotify(visitors);
        }

        [Fact]
        public void ChatAndSystemNotifications_DroppedWhenTheirTipsAreOff()
        {
            Settings(("is_chat_tip", false), ("is_push_tip", false));

            NotifyToastMessage.ShowMessage(new NotifyMessageModel { Type = NotifyType.IM, Id = "3" });
            ZPNoticationManager.OnReceivedSystemMessage(null, new ReceivedMessageEventArgs(new SystemMessage { Id = "s2" }));
            Thread.Sleep(1500);
            Assert.Empty(HandledAfter(1, 0));
        }

        private static void Settings(params (string key, bool on)[] values)
        {
            foreach (var (key, on) in values)
                DBPublicModelManager.GetInstance().SetBoolValueForKey(on, key);
        }
    }
}
