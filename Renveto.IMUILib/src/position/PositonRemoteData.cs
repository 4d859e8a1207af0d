/*
 * Fetches the full position list from a remote task one page at a time. Each page is appended to
 * one shared list, and the whole list goes to the success callback once the reported total is
 * covered. A request or parsing failure goes to the failure callback instead.
 */
using System;
using System.Collections.Generic;
using Renveto.IMUILib.position.Task;
using Renveto.ZPVIP.Protocol.ZLog;
using ZENLELIA.Windows.ServerApi;
using Newtonsoft.Json;
using ZLog = Renveto.ZPVIP.Protocol.ZLog;

namespace Renveto.IMUILib.position
{
    public class PositonRemoteData
    {

        private static string TAG = "PositonRemoteData";

        private static PositonRemoteData _instance = null;

        private PositonRemoteData()
        {
        
        }

        /// <summary>
        /// Creates the single shared instance on the first call and returns that same instance
        /// afterwards.
        /// </summary>
        public static PositonRemoteData Instance()
        {
            if (_instance == null)
            {
                _instance = new PositonRemoteData();
            }
            return _instance;
        }

        private List<Positionlist> positionlists;
        private int pageSize = 20;
        private int pageIndex = 1;
        public void GetPositionRemoteData(OnPositionBeanSuccess success, OnPositionBeanFailed failed)
        {
            // Each run starts with a new list, so results from earlier runs are not mixed in; the
            // pageIndex field supplies the starting page.
            positionlists = new List<Positionlist>();
            GetData(pageSize, pageIndex, success, failed);
            
        }

        public void GetData(int pageSize, int pageIndex, OnPositionBeanSuccess success, OnPositionBeanFailed failed)
        {
            new PositionTask(pageSize, pageIndex).
                OnSuccess(content =>
                {
                    try
                    {
                        PositionBean bean = JsonConvert.DeserializeObject<PositionBean>(content.Data);
                        long count = bean.data.total;
                        positionlists.AddRange(bean.data.positionList);
                        // Stops once the pages fetched cover the total; for example, a total of 45
                        // with size 20 fetches pages 1, 2 and 3 (60 ≥ 45).
                        if (count > pageIndex * pageSize)
                        {
                            // This increments the captured parameter, not the field, so the field
                            // keeps its starting value.
                            pageIndex++;
                            ZLog.Log.DebugN("继续获得职位数据: pageIndex：" + pageIndex, TAG);
                            GetData(pageSize, pageIndex, success, failed);
                        }
                        else
                        {
                            ZLog.Log.Debug("获得职位数据:" + positionlists.ToArray().Length, TAG);
                            // An exception thrown inside success is also caught below and reported
                            // through failed.
                            success(positionlists);
                        }
                    }
                    catch (Exception e)
                    {
                        ZLog.Log.Debug("请求职位数据成功后，解析数据失败", TAG);
                        failed(e);
                    }
                    
                }).
                OnFail(exception => {
                    ZLog.Log.Debug("请求职位数据失败:" + exception.Message, TAG);
                    failed(exception);
                               
                }).
                Exec();

        }
    }
}
