/*
 * Builds SQL over the SystemMessage table and runs it through the inherited db connection. Every
 * query runs between the base class's SemaphoreWaitOne and SemphoreRelease. An exception is logged
 * with ImLog.D and becomes null, or 0 for the count, so callers cannot tell a failure from an
 * empty result.
 */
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
            // Page numbers below 1 are treated as page 1. Example: pageIndex 3 with PageNumber 20
            // gives offset 40, which becomes LIMIT 20 OFFSET 40.
            pageIndex = pageIndex < 1 ? 1 : pageIndex;
            int offset = PageNumber * (pageIndex - 1);
            // The placeholders are {0} for the WHERE clause (possibly empty), {1} for the page
            // size and {2} for the OFFSET clause.
            string totalSql = "SELECT * FROM SystemMessage {0}  ORDER BY Time DESC LIMIT {1} {2}";
            string offsetClause = $" OFFSET {offset}";
            string unreadCondition = Unread ? " UnRead = 1" : "";
            // Only a positive lastTime adds a bound, so the default of -1 or a 0 means no time
            // filter. Example: Unread true with lastTime 1000 gives "WHERE  UnRead = 1 AND Time <
            // 1000".
            string timeCondition = lastTime > 0 ? $"Time < {lastTime}" : "";
            var whereClause = "";
            if (!String.IsNullOrEmpty(unreadCondition) && !String.IsNullOrEmpty(timeCondition))
            {
                whereClause = $"WHERE {unreadCondition} AND {timeCondition}";
            }
            else if (!String.IsNullOrEmpty(unreadCondition))
            {
                whereClause = $"WHERE {unreadCondition}";
            }
            else if (!String.IsNullOrEmpty(timeCondition))
            {
                whereClause = $"WHERE {timeCondition}";
            }

            totalSql = String.Format(totalSql, whereClause, PageNumber, offsetClause);
            try
            {
                // The wait comes before the inner try, so the finally releases only a semaphore
                // that was actually taken.
                SemaphoreWaitOne();
                try
                {
                    return db.Ado.SqlQuery<SystemMessage>(totalSql);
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
                    // If this throws, result stays 0, the same value as having no unread messages.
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
            // Newest unread message first, limited to one row.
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

            // Reached both when nothing is unread and after an exception.
            return null;
        }
    }
}
