/*
 * Database access for stored trace records, built on the public DB proxy. Each method holds the
 * base class semaphore around its SqlSugar call and releases it in finally, so a failing query
 * does not leave the semaphore taken.
 */
using System.Collections.Generic;
using SqlSugar;
using Renveto.ZPVIP.DB;

namespace Renveto.ZPVIP.ZLogDataServices.Trace
{
    class DBTraceProxy<T> : DBPublicBaseProxy<T> where T : DBBaseTypeModel, new()
    {
        /// <summary>
        /// Returns the rows whose state equals the given value exactly, or an empty list when none
        /// match.
        /// </summary>
        public List<ZPTraceDBModel> GetTraceDBModels(int state)
        {
            SemaphoreWaitOne();
            try
            {
                return db.Queryable<ZPTraceDBModel>().Where(it => it.state == state).ToList();
            }
            finally
            {
                SemphoreRelease();
            }
        }

        /// <summary>
        /// Resets all the Traces with state of 1 to 0, them will attempt to upload again
        /// </summary>
        public void ResetAllTraceDBModels()
        {
            SemaphoreWaitOne();
            try
            {
                // Only the state column is written; the other columns of the matching rows stay as
                // they are.
                db.Updateable<ZPTraceDBModel>()
                    .UpdateColumns((it) => new ZPTraceDBModel()
                    {
                        state = 0
                    })
                    .Where((it) => it.state == 1)
                    .ExecuteCommand();
            }
            finally
            {
                SemphoreRelease();
            }
        }

        public void DeleteTraceDBModels(List<ZPTraceDBModel> list)
        {
            SemaphoreWaitOne();
            try
            {
                db.Deleteable(list).ExecuteCommand();
            }
            finally
            {
                SemphoreRelease();
            }
        }

    }
}
