using System;
using System.IO;
using System.Linq;
using System.Threading;
using Renveto.DataServices.Core.Entity;
using Renveto.DataServices.Core.Interfaces;
using Renveto.DataServices.Core.Workers;
using Renveto.ZPVIP;
using Renveto.ZPVIP.Commons.ZLog;
using Renveto.Tests.DB;
using Renveto.ZPVIP.DB;
using Renveto.ZPVIP.Protocol.Router;
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.Router;
using Renveto.ZPVIP.Router.Handler;
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.ZLogDataServices;
using Renveto.ZPVIP.ZLogDataServices.ConsoleLog;
using Renveto.ZPVIP.ZLogDataServices.Trace;
using Xunit;

namespace Renveto.Tests.ZLog
{
    public class ZLogTests
    {
        static ZLogTests()
        {
            if (DBUtils.DBPubPath == null)
            {
                Environment.SetEnvironmentVariable("LOCALAPPDATA", Directory.CreateTempSubdirectory().FullName);
            }
            // the logger host: a closed port on 127.0.0.1
            ZLogGlobal.TraceReleaseUploadHost = "127.0.0.1:1";
            ZLogConfig.TraceUseDebugHost = false;
            ZLogConfig.TraceUseImmediate = false;
            ZLogConfig.EncryptionEnable = true;
            ServiceProviderIndexer.init();
            ZLogInitialiser.Init();
            RouterManager.init();
        }

        private static void WaitUntil(Func<bool> condition)
        {
            for (int i = 0; i < 400 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        private static string TodayFile()
        {
            return MD5Utils.GetMD5(ZLogUtils.GetUIDOrLastUID()) + DateTime.Now.ToString("yyMMdd") + ".txt";
        }

        private static string[] ReadLines(string path)
        {
            return File.Exists(path)
                ? File.ReadAllLines(path).Select(l => Encryption.AesDecrypt(l, ZLogGlobal.LogAesKey)).ToArray()
                : new string[0];
        }

        private static ZPTraceDBModel TraceRow(string key)
        {
            return new DBTraceProxy<ZPTraceDBModel>().Queryable().SingleOrDefault(r => r.JsonString.Contains(key));
        }

        [Fact]
        public void ZPLogD_AppendsEncryptedLineToDayFile_WithLogRow()
        {
            string path = Path.Combine(ZLogUtils.LogFileDirectoryPath(), TodayFile());
            new LogDBProxy<LogDBModel>().DeleteDateFile(TodayFile());
            string msg = "hello " + Guid.NewGuid();

            ZPLog.D(msg, "Test");

            WaitUntil(() => ReadLines(path).Any(l => l.Contains(msg)));
            string line = ReadLines(path).Single(l => l.Contains(msg));
            Assert.StartsWith("[D][", line);
            Assert.Contains("][ZPLog_Test][, , ", line);
            Assert.EndsWith("][1][" + msg + "]", line);
            var row = new LogDBProxy<LogDBModel>().GetDateFiles(TodayFile()).Single();
            Assert.Equal(0, row.state);
        }

        [Fact]
        public void LogTrace_StoredAsPendingTraceRow()
        {
            string key = "test_" + Guid.NewGuid().ToString("N");

            Log.Trace(key, "e1");

            WaitUntil(() => TraceRow(key) != null);
            Assert.Equal(0, TraceRow(key).state);
            Assert.Contains("\"ex1\":\"e1\"", TraceRow(key).JsonString);
        }

        [Fact]
        public void TraceUpload_ServerUnreachable_RowsBackToPending()
        {
            string key = "test_" + Guid.NewGuid().ToString("N");
            Log.Trace(key);
            WaitUntil(() => TraceRow(key) != null);
            var result = new Result();

            new TraceUploader().DoUpload(new LogFileDesc { IsTraceUploadAll = true }, result);

            Assert.True(result.Failed.Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal(0, TraceRow(key).state);
        }

        [Fact]
        public void LogUpload_Fails_RowsFailedAndZipRemoved()
        {
            string path = Path.Combine(ZLogUtils.LogFileDirectoryPath(), TodayFile());
            string msg = "upload " + Guid.NewGuid();
            ZPLog.E(msg);
            WaitUntil(() => ReadLines(path).Any(l => l.Contains(msg)));

            ZPLog.upload(false);

            WaitUntil(() => new LogDBProxy<LogDBModel>().GetDateFiles(TodayFile()).All(r => r.state == 2)
                && new LogDBProxy<LogDBModel>().GetDateFiles(TodayFile()).Count > 0
                && Directory.GetFiles(ZLogUtils.LogFileDirectoryPath(), "*.zip").Length == 0);
            Assert.True(File.Exists(path));
        }

        [Fact]
        public void Router_SimpleTableAndPrefix_UnknownRefused()
        {
            var router = ServiceProvider.GetService<IRouterManager>();
            RouterManager.GetInstance().RegisterHandler(typeof(ShortHandler), "zpvip://test/logout");
            RouterManager.GetInstance().RegisterHandler(typeof(LongHandler), "zpvip://test/logoutForInvalid");

            Assert.True(router.RouterHandler(RouterMap.ZLOG_UPLOAD_TRACE, null));
            Assert.True(router.RouterHandler("zpvip://test/logoutForInvalid?data=x", null));
            Assert.Equal("long x", Hit);
            Assert.True(router.RouterHandler("zpvip://test/logout/now", null));
            Assert.Equal("short ", Hit);
            Assert.False(router.RouterHandler("zpvip://test/log", null));
            Assert.False(router.RouterHandler("not a link", null));
        }

        private static string Hit;

        public class ShortHandler : IRouterHandler
        {
            public bool Handler(RouterSchemeVO schemeVO, object Context)
            {
                Hit = "short " + schemeVO.Data;
                return true;
            }
        }

        public class LongHandler : IRouterHandler
        {
            public bool Handler(RouterSchemeVO schemeVO, object Context)
            {
                Hit = "long " + schemeVO.Data;
                return true;
            }
        }

        private class Result : IUploadResult
        {
            public ManualResetEventSlim Failed = new ManualResetEventSlim();

            public void OnFailure(LogFileDesc desc, string errMsg)
            {
                Failed.Set();
            }

            public void OnSucceed(LogFileDesc desc)
            {
            }
        }

        [Fact]
        public void Worker_RunsOnBackgroundThread()
        {
            var worker = new GateWorker();

            worker.Start();

            Assert.True(worker.Started.Wait(TimeSpan.FromSeconds(10)));
            Assert.True(worker.Background);
        }

        [Fact]
        public void Worker_QueueFull_IdleSignalledOnceDrained()
        {
            var worker = new GateWorker();
            worker.Start();
            int dropped = 0;
            for (int i = 0; i < 150; i++)
            {
                dropped += worker.AddMessage(ZLogMessage.Obtain()) ? 0 : 1;
            }

            worker.Gate.Set();

            Assert.True(dropped > 0);
            Assert.True(worker.Idle.Wait(TimeSpan.FromSeconds(10)));
        }

        private class GateWorker : ZLogBaseWorker
        {
            public readonly ManualResetEventSlim Gate = new ManualResetEventSlim();
            public readonly ManualResetEventSlim Started = new ManualResetEventSlim();
            public readonly ManualResetEventSlim Idle = new ManualResetEventSlim();
            public bool Background;

            public GateWorker() : base(new GateContext())
            {
                ((GateWriter)Context.Writer).Gate = Gate;
            }

            public override void Check()
            {
            }

            protected override void DoUpload(bool isUploadAll)
            {
            }

            protected override void Init()
            {
                Background = Thread.CurrentThread.IsBackground;
                Started.Set();
            }

            protected override void OnStatusIdel()
            {
                Idle.Set();
            }
        }

        private class GateContext : ZLogBaseWorkerContext
        {
            public GateContext() : base(null, new GateWriter(), new GateConfig())
            {
            }
        }

        private class GateConfig : ZLogBaseWorkerConfig
        {
            public override string GetWorkerName()
            {
                return "gate";
            }
        }

        private class GateWriter : ZLogBaseWriter
        {
            public ManualResetEventSlim Gate;

            protected override string FormatMsg(ZLogMessage message)
            {
                return "";
            }

            protected override void WriteLogStr(string log)
            {
                Gate.Wait();
            }
        }

        [Fact]
        public void LogAndTraceDB_QueryOnCorruptFileThrows_SemaphoreFreed()
        {
            string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "corrupt.db");
            File.WriteAllText(file, "this is not a database, just some text that fills the header page");

            Assert.ThrowsAny<Exception>(() => new CorruptLogDB(file).GetDateFiles(0));
            Assert.True(TestDb.LockFree());
            Assert.ThrowsAny<Exception>(() => new CorruptTraceDB(file).ResetAllTraceDBModels());
            Assert.True(TestDb.LockFree());
        }

        private class CorruptLogDB : LogDBProxy<LogDBModel>
        {
            public CorruptLogDB(string file) { db = TestDb.ClientOn(file); }
        }

        private class CorruptTraceDB : DBTraceProxy<ZPTraceDBModel>
        {
            public CorruptTraceDB(string file) { db = TestDb.ClientOn(file); }
        }
    }
}
