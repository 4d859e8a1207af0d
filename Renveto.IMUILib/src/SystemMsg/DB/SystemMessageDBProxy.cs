using System;
using System.Collections.Generic;
using Renveto.IMUILib.SystemMsg.Models;
using Renveto.ZPVIP.DB;
using WChatSDKLib.IM.Utils;

namespace Renveto.IMUILib.SystemMsg.DB
{
    public class SystemMessageDBProxy<T> : DBBaseProxy<T> where T: DBBaseTypeModel, new()
    {
        public SystemMessageDBProxy()
        {
            
        }

        public List<SystemMessage> QueryablePage(int pageIndex, int PageNumber, bool Unread, long lastTime = -1)
        {
            pageIndex = pageIndex < 1 ? 1 : pageIndex;
            int offset = PageNumber * (pageIndex - 1);
            string totalSql = "SELECT * FROM SystemMessage {0}  ORDER BY Time DESC LIMIT {1} {2}";
            string str1 = $" OFFSET {offset}";
            string str2 = Unread ? " UnRead = 1" : "";
            string str3 = lastTime > 0 ? $"Time < {lastTime}" : "";
            var txt = "";
            if (!String.IsNullOrEmpty(str2) && !String.IsNullOrEmpty(str3))
            {
                txt = $"WHERE {str2} AND {str3}";
            }
            else if (!String.IsNullOrEmpty(str2))
            {
                txt = $"WHERE {str2}";
            }
            else if (!String.IsNullOrEmpty(str3))
            {
                txt = $"WHERE {str3}";
            }

            totalSql = String.Format(totalSql, txt, PageNumber, str1);
            try
            {
                SemaphoreWaitOne();
                try
                {
                    var result = db.Ado.SqlQuery<SystemMessage>(totalSql);
                    return result;
                }
                finally
                {
                    SemphoreRelease();
                }
            }
            catch (Exception e)
            {
                ImLog.D(e.ToString());
                
            }
            return null;

        }

        public int UnreadMessageCount()
        {
            
            string totalSql = "SELECT Count(*) FROM SystemMessage WHERE  UnRead = 1";
            int result = 0;
            try
            {

                SemaphoreWaitOne();
                try
                {
                    result =  db.Ado.GetInt(totalSql);
                }
                finally
                {
                    SemphoreRelease();
                }
            }
            catch (Exception e)
            {
                ImLog.D(e.ToString());
               
            }

            return result;
        }

        public SystemMessage GetLastUnReadMessage()
        {
            string totalSql = "SELECT * FROM SystemMessage WHERE  UnRead = 1 ORDER BY Time DESC Limit 1";
            try
            {
                SemaphoreWaitOne();
                try
                {
                    var  result = db.Ado.SqlQuery<SystemMessage>(totalSql);
                    if (result != null && result.Count > 0)
                    {
                        return result[0];
                    }
                }
                finally
                {
                    SemphoreRelease();
                }

            }
            catch (Exception e)
            {
                ImLog.D(e.ToString());
            }

            return null;
        }
    }
}
