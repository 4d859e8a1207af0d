using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Renveto.ZPVIP.DB;
using Renveto.ZPVIP.Store;
using Renveto.ZPVIP.ZLogDataServices.ConsoleLog;
using Renveto.ZPVIP.ZLogDataServices.Trace;
using Xunit;

namespace Renveto.Tests.DB
{
    public class DBTests
    {
        public DBTests()
        {
            if (DBUtils.DBPubPath == null)
            {
                Environment.SetEnvironmentVariable("LOCALAPPDATA", Directory.CreateTempSubdirectory().FullName);
            }
        }

        private static string NewKey()
        {
            return "test_" + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public void PublicStore_StringIntBool_ReadBackAndOverwrite()
        {
            var store = DBPublicModelManager.GetInstance();
            string s = NewKey(), i = NewKey(), b = NewKey();

            store.SetStringValueForKey("min", s);
            store.SetStringValueForKey("closed", s);
            store.SetIntValueForKey(42, i);
            store.SetBoolValueForKey(true, b);

            Assert.Equal("closed", store.StringValuelForKey(s));
            Assert.Equal(42, store.IntValueForKey(i));
            Assert.True(store.BoolValueForKey(b));
        }

        [Fact]
        public void PublicStore_MissingKeyAndUnparsableInt()
        {
            var store = DBPublicModelManager.GetInstance();
            string missing = NewKey(), text = NewKey();
            store.SetStringValueForKey("abc", text);

            Assert.Null(store.StringValuelForKey(missing));
            Assert.Equal(-1, store.IntValueForKey(missing));
            Assert.False(store.BoolValueForKey(missing));
            Assert.Equal(0, store.IntValueForKey(text));
        }

        [Fact]
        public void PrivateDB_InsertQueryUpdateDelete()
        {
            Assert.True(DBUtils.InitPrivateDB("10086", "zenlelia_private_db"));
            Assert.True(File.Exists(Path.Combine(DBUtils.DBFolder, "10086", "zenlelia_private_db.db")));
            var proxy = new DBBaseProxy<DBPublicBaseTypeModel>();
            proxy.CreateTable(typeof(DBPublicBaseTypeModel));
            string key = NewKey();
            var probe = new DBPublicBaseTypeModel { Key = key };

            proxy.InsertItem(new DBPublicBaseTypeModel { Key = key, Value = "a", Type = 0 });
            Assert.Equal("a", proxy.QueryableItem(probe).Value);

            proxy.UpdateItem(new DBPublicBaseTypeModel { Key = key, Value = "b", Type = 2, Desc = "d" });
            var row = proxy.QueryableItem(probe);
            Assert.Equal("b", row.Value);
            Assert.Equal(2, row.Type);
            Assert.Equal("d", row.Desc);
            Assert.Single(proxy.Queryable(), r => r.Key == key);

            proxy.DeleteableItem(row);
            Assert.Null(proxy.QueryableItem(probe));
        }

        [SqlSugar.SugarTable("never_created")]
        public class NoTableModel : DBBaseTypeModel
        {
            [SqlSugar.SugarColumn(IsPrimaryKey = true)]
            public string Key { get; set; }
        }

        [Fact]
        public void PrivateDB_FailedQuery_ReleasesTheSharedLock()
        {
            Assert.True(DBUtils.InitPrivateDB("10086", "zenlelia_private_db"));
            Assert.ThrowsAny<Exception>(() => new DBBaseProxy<NoTableModel>().Queryable());

            Assert.True(TestDb.LockFree());
        }

        // At start the log and trace workers and the main thread open the public database together.
        [Fact]
        public void PublicDB_OpenedByThreadsAtOnceOnEmptyFolder_EveryTableUsable()
        {
            var folder = typeof(DBUtils).GetField("dbFolder", BindingFlags.NonPublic | BindingFlags.Static);
            var (oldFolder, oldPath) = (folder.GetValue(null), DBUtils.DBPubPath);
            folder.SetValue(null, Directory.CreateTempSubdirectory().FullName);
            try
            {
                var start = new Barrier(3);
                string key = NewKey();
                Task.WaitAll(
                    Task.Run(() => { start.SignalAndWait(); var p = new LogDBProxy<LogDBModel>(); p.CreateTable(typeof(LogDBModel)); p.InsertItem(new LogDBModel { fileName = key }); }),
                    Task.Run(() => { start.SignalAndWait(); var p = new DBTraceProxy<ZPTraceDBModel>(); p.CreateTable(typeof(ZPTraceDBModel)); p.InsertItem(new ZPTraceDBModel { JsonString = key, state = 5 }); }),
                    Task.Run(() => { start.SignalAndWait(); var p = new DBPublicBaseProxy<DBPublicBaseTypeModel>(); p.CreateTable(typeof(DBPublicBaseTypeModel)); p.InsertItem(new DBPublicBaseTypeModel { Key = key }); }));

                Assert.Single(new LogDBProxy<LogDBModel>().GetDateFiles(key));
                Assert.Equal(key, new DBTraceProxy<ZPTraceDBModel>().GetTraceDBModels(5).Single().JsonString);
                Assert.NotNull(new DBPublicBaseProxy<DBPublicBaseTypeModel>().QueryableItem(new DBPublicBaseTypeModel { Key = key }));
            }
            finally
            {
                folder.SetValue(null, oldFolder);
                DBUtils.DBPubPath = oldPath;
            }
        }

        [Fact]
        public void ZPCache_ValuesSurviveNewClientOnSameFile()
        {
            ZPStore.EnsureInitialized();
            ZPCache.Insert("LastUID", "20201");
            ZPCache.Insert("autologin", false.ToString());

            var other = new DBPublicBaseProxy<DBPublicBaseTypeModel>();

            Assert.Equal("20201", other.QueryableItem(new DBPublicBaseTypeModel { Key = "LastUID" }).Value);
            Assert.False(ZPCache.BoolValue("autologin", true));
            Assert.True(ZPCache.BoolValue(NewKey(), true));
        }
    }
}
