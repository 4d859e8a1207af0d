/*
 * Keeps the position list in three places: a local database, an in-memory list and an id-to-title
 * dictionary. GetRemotePositionData fetches only when more than TIME_INTERVAL has passed since the
 * last fetch finished and no fetch is running. On success it rebuilds the dictionary, replaces the
 * database table and refills the list. On failure it only records the time. GetPosition looks up
 * titles in the dictionary and fills it from the database when it is empty. GetAllPositions
 * returns the current list and also asks for a refresh.
 */
using System;
using System.Collections.Generic;
using Renveto.ZPVIP.DB;
using Renveto.ZPVIP.Protocol;
using Renveto.ZPVIP.Utils;
using ZLog = Renveto.ZPVIP.Protocol.ZLog;

namespace Renveto.IMUILib.position
{
    public class PositionBean
    {
        public int code { get; set; }
        public Data data { get; set; }
        public string message { get; set; }
    }

    public class Data
    {
        public int total { get; set; }
        public Positionlist[] positionList { get; set; }
    }

    /// <summary>
    /// The same class serves as the JSON row of the response and as the SqlSugar table row.
    /// </summary>
    [DBBaseTypeModel("infoId")]
    [SqlSugar.SugarTable("Positionlist")]
    public class Positionlist: DBBaseTypeModel
    {
        /// <summary>
        /// infoId is the primary key and is not generated by the database, so rows keep the ids
        /// sent by the server.
        /// </summary>
        [SqlSugar.SugarColumn(IsPrimaryKey = true, IsIdentity = false)]

        public long infoId { get; set; }
        public string employeeNum { get; set; }
        public string secondCity { get; set; }
        public string thirdCity { get; set; }
        public string title { get; set; }
        public string salary { get; set; }
        public string catename { get; set; }
    }

    public class PositionDataSource : IPositionDataSource
    {
        private const string TAG = "PositionDataSource";

        /// <summary>
        /// Maps infoId to title. Add throws on a duplicate id, so a list that repeats an id stops
        /// the rebuild partway.
        /// </summary>
        public static Dictionary<long, string> dictionary = new Dictionary<long, string>();

        private static PositionDataSource _instance = null;

        public static PositionLocalData mPositionLocalData;

        public PositonRemoteData mPositonRemoteData;

        /// <summary>
        /// Measured in DateUtil.GetTimeStamp units: with presentTime 1000, a call at 1008 gives 8,
        /// which is not above 10, so no fetch runs.
        /// </summary>
        private const long TIME_INTERVAL = 10;

        private static List<Positionlist> positionDatas = new List<Positionlist>();

        /// <summary>
        /// 0 means nothing has been fetched yet, so the first interval check passes.
        /// </summary>
        private static long presentTime = 0;

        /// <summary>
        /// Set while a multi-page fetch runs, so that a second call does not restart it midway.
        /// </summary>
        private static bool loading = false;

        private PositionDataSource(PositionLocalData positionLocalData, PositonRemoteData positonRemoteData)
        {
            mPositionLocalData = positionLocalData;
            mPositonRemoteData = positonRemoteData;
        }

        public static PositionDataSource Instance()
        {
            if (_instance == null)
            {
                _instance = new PositionDataSource(PositionLocalData.Instance(), PositonRemoteData.Instance());
            }
            return _instance;
        }

        /// <summary>
        /// Clearing before fetching means stale titles are gone even if the fetch fails. If a fetch
        /// is already running, loading blocks a new one and the reset data waits for that fetch.
        /// </summary>
        public void Init()
        {
            ZLog.Log.Debug("初始化职位数据", TAG);
            presentTime = 0;
            dictionary.Clear();
            positionDatas.Clear();
            GetRemotePositionData();
        }

        public void GetRemotePositionData()
        {
            long counttime = DateUtil.GetTimeStamp() - presentTime;
            if (counttime > TIME_INTERVAL && !loading)
            {
                ZLog.Log.Debug("获取网络职位数据", TAG);
                loading = true;
                mPositonRemoteData.GetPositionRemoteData((positionlists) =>
                {
                    // Cleared first, so a later exception in this handler does not leave fetching
                    // blocked.
                    loading = false;
                    dictionary.Clear();
                    foreach (var item in positionlists)
                    {
                        dictionary.Add(item.infoId, item.title);
                    }
                    // The database is replaced before the in-memory list is refilled.
                    mPositionLocalData.InsentPositionLocalData(positionlists);
                    positionDatas.Clear();
                    positionDatas.AddRange(positionlists);
                    presentTime = DateUtil.GetTimeStamp();

                }, (exception) =>
                {
                    loading = false;
                    // A failed fetch also records the time, so a retry waits a full interval.
                    presentTime = DateUtil.GetTimeStamp();
                    ZLog.Log.Debug("获取职位数据失败" + exception.Message, TAG);
                });
            }
            else
            {
                ZLog.Log.Debug("获取职位数据时间未到达：" + counttime, TAG);

            }

        }

        /// <summary>
        /// Returns "" when neither memory nor the database holds any positions. When the dictionary
        /// has data but lacks the id, TryGetValue sets title to null, so the result is null.
        /// </summary>
        public static string GetPosition(long  positionId)
        {
            ZLog.Log.Debug("positionId获得职位数据：" + positionId, TAG);
            string title = "";
            if (dictionary.Count != 0)
            {
                ZLog.Log.DebugN("内存中有职位数据:" + dictionary.Count, TAG);
                dictionary.TryGetValue(positionId, out title);
            }
            else
            {
                // Used before the first remote fetch has filled the dictionary, for example right
                // after start-up.
                List<Positionlist> list = mPositionLocalData.GetPositionLocalData();
                ZLog.Log.DebugN("数据库中职位数据大小：" + list.ToArray().Length, TAG);
                if (list.ToArray().Length != 0)
                {
                    dictionary.Clear();
                    foreach (var item in list)
                    {
                        ZLog.Log.DebugN("获得数据库中的职位数据保存内存", TAG);
                        dictionary.Add(item.infoId, item.title);
                    }
                    dictionary.TryGetValue(positionId, out title);
                }
            }
            return title;
        }

        public static List<Positionlist> GetAllPositions()
        {
            ZLog.Log.Debug("获得当前全部职位数据：" + positionDatas.Count, TAG);
            Instance().GetRemotePositionData();
            // Returns the shared static list itself, not a copy. It holds the data from before
            // this call's refresh and is cleared and refilled by later fetches.
            return positionDatas;
        }

    }
}
