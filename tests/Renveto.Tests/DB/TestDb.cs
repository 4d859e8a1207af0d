using System;
using Renveto.ZPVIP.DB;
using SqlSugar;

namespace Renveto.Tests.DB
{
    internal static class TestDb
    {
        // A client on the given file, set up as DBBaseProxy sets up its own.
        public static SqlSugarClient ClientOn(string file)
        {
            return new SqlSugarClient(new ConnectionConfig { ConnectionString = "Data Source = " + file, DbType = DbType.Sqlite, IsAutoCloseConnection = true, InitKeyType = InitKeyType.Attribute });
        }

        // True when the shared database semaphore can be taken within 5 seconds; it is given back at once.
        public static bool LockFree()
        {
            bool free = DBUtils.SemaphoreInstance.WaitOne(TimeSpan.FromSeconds(5));
            if (free) DBUtils.SemaphoreInstance.Release();
            return free;
        }
    }
}
