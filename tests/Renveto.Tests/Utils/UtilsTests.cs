using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Renveto.DataServices.Core.Utils;
using Renveto.ZPVIP.DB;
using Renveto.ZPVIP.Router;
using Renveto.ZPVIP.Utils;
using WChatSDKLib.IM.IMRefer;
using Xunit;

namespace Renveto.Tests.Utils
{
    public class UtilsTests
    {
        [Fact]
        public void CreateZipFile_ZipsExistingFilesFlatAndSkipsMissing()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            var a = Path.Combine(dir, "a.txt");
            File.WriteAllText(a, "hello");
            var zip = Path.Combine(dir, "out.zip");
            bool ok = false;

            ZipUtils.CreateZipFile(new List<string> { a, Path.Combine(dir, "missing.txt") }, zip, () => ok = true, e => throw e);

            Assert.True(ok);
            using (var file = new ZipFile(zip))
            {
                Assert.Equal(1, file.Count);
                Assert.Equal("a.txt", file[0].Name);
            }
        }

        [Fact]
        public void CreateZipFile_FailureDeletesZipAndCallsFailed()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            var zip = Path.Combine(dir, "out.zip");
            Exception error = null;

            ZipUtils.CreateZipFile(null, zip, () => { }, e => error = e);

            Assert.NotNull(error);
            Assert.False(File.Exists(zip));
        }

        [Fact]
        public void NetStatusWatchDog_RaisesBothEventsWhenTheStatusChanges()
        {
            using (var watchDog = new NetStatusWatchDog(50))
            {
                var statuses = new List<int>();
                var available = new List<bool>();
                watchDog.NetStatusChangedEvents += s => { lock (statuses) statuses.Add(s); };
                watchDog.NetAvailableChangedEvents += a => { lock (available) available.Add(a); };
                // The last known status is forgotten, so the next probe is a change.
                typeof(NetStatusWatchDog).GetField("_netStatusCode", BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(watchDog, NetStatusWatchDog.NetStatusUnknown);

                SpinWait.SpinUntil(() => { lock (available) return available.Count > 0; }, 3000);

                int expected = NetworkUtils.IsConnected() ? NetStatusWatchDog.NetStatusConnected : NetStatusWatchDog.NetStatusDisconnected;
                Assert.Equal(new List<int> { expected }, statuses);
                Assert.Equal(new List<bool> { watchDog.IsNetAvailable }, available);
            }
        }

        [Fact]
        public void DelayTimeWorker_OneShotFiresOnceAndLoopKeepsFiring()
        {
            int once = 0, loop = 0, slow = 0;
            var oneShot = new DelayTimeWorker(() => Interlocked.Increment(ref once), 1);
            // A one-shot whose callback outlasts several ticks still runs once.
            var slowShot = new DelayTimeWorker(() => { Interlocked.Increment(ref slow); Thread.Sleep(2500); }, 1);
            using (var looping = new DelayTimeWorker(() => Interlocked.Increment(ref loop), 1, true))
            {
                // The loop restarts its wait after each call, so with one-second ticks it fires about every two seconds.
                SpinWait.SpinUntil(() => Volatile.Read(ref loop) >= 2, 10000);
                Thread.Sleep(1500);
                GC.KeepAlive(oneShot);
                GC.KeepAlive(slowShot);
                Assert.Equal(1, once);
                Assert.Equal(1, Volatile.Read(ref slow));
                Assert.True(loop >= 2, "loop fired " + loop);
            }
        }

        [Fact]
        public void SimpleLogServer_NewClientReceivesTheLastLines()
        {
            int port = TestPorts.Free();
            var server = SimpleLogServer.Get();
            server.Start(new IPEndPoint(IPAddress.Loopback, port));
            try
            {
                for (int i = 0; i < 12; i++)
                {
                    server.OnMsg("line" + i + "\n");
                }
                using (var client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, port);
                    string text = ReadUntil(client, "line11\n");
                    Assert.DoesNotContain("line1\n", text);
                    Assert.Contains("line2\n", text);
                }
            }
            finally
            {
                server.Stop();
            }
        }

        private static string ReadUntil(TcpClient client, string text)
        {
            client.ReceiveTimeout = 3000;
            var received = new StringBuilder();
            var buf = new byte[4096];
            while (!received.ToString().Contains(text))
            {
                int n = client.GetStream().Read(buf, 0, buf.Length);
                Assert.True(n > 0);
                received.Append(Encoding.UTF8.GetString(buf, 0, n));
            }
            return received.ToString();
        }

        [Fact]
        public void SimpleLogServer_ClientResetDuringReplay_NextClientStillGreeted()
        {
            int port = TestPorts.Free();
            var server = SimpleLogServer.Get();
            server.Start(new IPEndPoint(IPAddress.Loopback, port));
            try
            {
                // More than the socket buffers hold, so the replay to a client that reads nothing blocks.
                for (int i = 0; i < 10; i++)
                {
                    server.OnMsg(new string('x', 1 << 21) + "\n");
                }
                var first = new TcpClient();
                first.Connect(IPAddress.Loopback, port);
                Thread.Sleep(500);
                first.LingerState = new LingerOption(true, 0);
                first.Close();
                Thread.Sleep(500);
                for (int i = 0; i < 10; i++)
                {
                    server.OnMsg("small\n");
                }
                using (var second = new TcpClient())
                {
                    second.Connect(IPAddress.Loopback, port);
                    ReadUntil(second, "Hello");
                }
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void SimpleLogServer_ClientReset_OtherClientsStillGetTheLine()
        {
            int port = TestPorts.Free();
            var server = SimpleLogServer.Get();
            server.Start(new IPEndPoint(IPAddress.Loopback, port));
            try
            {
                for (int i = 0; i < 10; i++)
                {
                    server.OnMsg("small\n");
                }
                using (var first = new TcpClient())
                using (var second = new TcpClient())
                {
                    first.Connect(IPAddress.Loopback, port);
                    ReadUntil(first, "Hello");
                    second.Connect(IPAddress.Loopback, port);
                    ReadUntil(second, "Hello");
                    first.LingerState = new LingerOption(true, 0);
                    first.Close();
                    Thread.Sleep(200);

                    server.OnMsg("after\n");

                    ReadUntil(second, "after\n");
                }
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void ReferManager_UnparsableReferIsDiscarded()
        {
            if (DBUtils.DBPath == null)
            {
                if (DBUtils.DBPubPath == null)
                {
                    Environment.SetEnvironmentVariable("LOCALAPPDATA", Directory.CreateTempSubdirectory().FullName);
                }
                DBUtils.InitPrivateDB("10087", "zenlelia_private_db");
            }

            Assert.Null(Record.Exception(() => IMReferManager.CreateInstance().updateIMReferData(DateTime.Now, "not json", "2", "1")));
        }

        [Fact]
        public void RouterSchemeHelper_SplitsPathAndDecodedData()
        {
            var vo = RouterSchemeHelper.Convert(new Uri("zpvip://settings/startup/resetRegistry?data=%7B%22name%22%3A%22a%20b%22%7D"));

            Assert.Equal("zpvip://settings/startup/resetRegistry", vo.FullPath);
            Assert.Equal("{\"name\":\"a b\"}", vo.Data);
        }
    }
}
