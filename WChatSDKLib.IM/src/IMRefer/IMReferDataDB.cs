using System;
using System.Linq.Expressions;
using Renveto.ZPVIP.DB;

// 数据库存储用户 refer 数据

namespace WChatSDKLib.IM.IMRefer
{
    internal class IMReferDataDB<T> : DBBaseProxy<T> where T : DBBaseTypeModel, new()

    {
        public IMReferDataDB()
        {

        }

        /// <summary>
        /// Every query holds the base-class semaphore and releases it even when the query throws.
        /// </summary>
        public Array QueryDataWithIDAndSource(string id, string source)
        {
            SemaphoreWaitOne();
            try
            {
                return db.Queryable<IMReferManagerData>().Where(it => it.id == id && it.source == source).ToArray();
            }
            finally
            {
                SemphoreRelease();
            }
        }
    }
}
