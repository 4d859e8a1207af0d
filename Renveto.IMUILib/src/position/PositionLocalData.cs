/*
 * Database side of position storage. PositionLocalData is a singleton whose Instance also creates
 * the shared PositionDB and its Positionlist table on first use, then inserts or reads whole
 * lists. PositionDB wraps each operation in the DBBaseProxy semaphore. An insert first deletes
 * every row, so the table holds only the latest list.
 */
using Renveto.ZPVIP.DB;
using Renveto.ZPVIP.Protocol;
using System.Collections.Generic;
using Renveto.ZPVIP.Utils;
using ZLog = Renveto.ZPVIP.Protocol.ZLog;

namespace Renveto.IMUILib.position
{
    public class PositionLocalData
    {
        private static string TAG = "PositionLocalData";
        private static PositionLocalData _instance = null;

        private PositionLocalData()
        {

        }

        public static PositionLocalData Instance()
        {
            if (_instance == null)
            {
                _instance = new PositionLocalData();
            }
            // The table is created only when the shared static positionDB is first built.
            if (positionDB == null)
            {
                positionDB = new PositionDB<Positionlist>();
                positionDB.CreateTable(typeof(Positionlist));
            }
            return _instance;
        }

        public void InsentPositionLocalData(List<Positionlist> positionlists)
        {
            ZLog.Log.Debug("职位数据插入数据库", TAG);
            positionDB.InsertPositionDatas(positionlists);
        }


        public List<Positionlist> GetPositionLocalData()
        {
            ZLog.Log.DebugN("从数据库获得职位数据", TAG);
           return positionDB.GetPositionlists();
        }


        private static PositionDB<Positionlist> positionDB;

    }

    public class PositionDB<T> : DBBaseProxy<T> where T : DBBaseTypeModel, new()
    {
        public void InsertPositionDatas(List<T> positionlists)
        {
            // Each wait is paired with a release in finally, so a failing command still frees the
            // semaphore.
            SemaphoreWaitOne();
            try
            {
                //先清除PositionLocalData表
                db.Deleteable<T>().ExecuteCommand();
                // After the delete every infoId is new, so Saveable's insert-or-update by primary
                // key adds all rows.
                db.Saveable<T>(positionlists).ExecuteCommand();
            }
            finally
            {
                SemphoreRelease();
            }

        }

        public List<T> GetPositionlists()
        {
            SemaphoreWaitOne();
            try
            {
                // ToList materializes the rows while the semaphore is held.
                return db.Queryable<T>().ToList();
            }
            finally
            {
                SemphoreRelease();
            }
        }


    }

}
