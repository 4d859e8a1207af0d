using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Renveto.IMUILib.SystemMsg.DB;
using Renveto.IMUILib.SystemMsg.Events;
using Renveto.IMUILib.SystemMsg.Models;
using Renveto.IMUILib.SystemMsgr;
using Renveto.Tests.DB;
using Xunit;

namespace Renveto.Tests.IMUILib
{
    [Collection("WChatCPPLib")]
    public class SystemMsgTests
    {
        [Fact]
        public void Received_StoredWhenMarked_PagedNewestFirst_UnreadCounted()
        {
            Storage.Init();
            var manager = SystemMessageManager.GetInstance();
            manager.Init();
            long t = 9000000000000L + new Random().Next(1000000) * 10L;
            string Id(int i) => t + "_" + i;
            var raised = new List<SystemMessage>();
            ReceivedMessageEventHandler onMessage = (s, e) => raised.Add(e.Message);
            manager.ReceivedMessage += onMessage;
            int unread = SystemMessageDB.UnreadMessageCount();

            for (int i = 1; i <= 4; i++)
            {
                manager.ReceiveMessage(new SystemMessage { Id = Id(i), Time = t + i, Title = "m" + i, BStore = i < 4 });
            }
            manager.ReceivedMessage -= onMessage;

            Assert.Equal(4, raised.Count);
            Assert.Equal(unread + 3, SystemMessageDB.UnreadMessageCount());
            Assert.Equal(Id(3), SystemMessageDB.GetLastUnReadMessage().Id);
            Assert.Equal(new[] { Id(3), Id(2) }, SystemMessageDB.QueryablePage(1, 2).Select(m => m.Id));
            Assert.Equal(Id(1), SystemMessageDB.QueryablePage(2, 2).First().Id);
            Assert.Equal(new[] { Id(2), Id(1) }, SystemMessageDB.QueryablePage(1, 2, false, t + 3).Select(m => m.Id));

            var read = SystemMessageDB.QueryablePage(1, 1).Single();
            read.UnRead = false;
            SystemMessageDB.UpdateItem(read);
            Assert.Equal(unread + 2, SystemMessageDB.UnreadMessageCount());
            Assert.Equal(Id(2), SystemMessageDB.QueryablePage(1, 1, true).Single().Id);
        }

        // A database without the SystemMessage table, so that every query of the proxy throws.
        private class NoTableProxy : SystemMessageDBProxy<SystemMessage>
        {
            public NoTableProxy()
            {
                db = TestDb.ClientOn(Path.Combine(Directory.CreateTempSubdirectory().FullName, "empty.db"));
            }
        }

        [Fact]
        public void Proxy_QueryThrows_DatabaseStaysUsable()
        {
            Storage.Init();
            var proxy = new NoTableProxy();

            Assert.Null(proxy.QueryablePage(1, 10, false));
            Assert.True(TestDb.LockFree());
            Assert.Equal(0, proxy.UnreadMessageCount());
            Assert.True(TestDb.LockFree());
            Assert.Null(proxy.GetLastUnReadMessage());
            Assert.True(TestDb.LockFree());
        }
    }
}
