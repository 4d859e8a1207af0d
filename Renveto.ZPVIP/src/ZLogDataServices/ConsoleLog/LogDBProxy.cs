/*
 * Reads, updates and deletes rows of the log table through the db connection inherited from
 * DBPublicBaseProxy. Rows can be filtered by date string, uid, file name or state. Each method
 * takes the inherited semaphore before its query and releases it in a finally block, so callers
 * need no locking of their own. Queries return a list, which is empty rather than null when no row
 * matches.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Renveto.ZPVIP.DB;

namespace Renveto.ZPVIP.ZLogDataServices.ConsoleLog {
    /// <summary>
    /// Every query holds the base class semaphore so database access is serialized.
    /// </summary>
    class LogDBProxy<T> : DBPublicBaseProxy<T> where T : DBBaseTypeModel, new() {
        public LogDBProxy() { }

        #region 添加日志管理器相关方法
        //按日期查询文件（uid）
        public List<LogDBModel> GetDateFiles(string dateString, string uid) {
            SemaphoreWaitOne();
            try {
                return db.Queryable<LogDBModel>().Where(it => it.date == dateString && it.uid == uid).ToList();
            } finally {
                // Releasing in finally means a failing query still frees the semaphore, so later
                // calls on this proxy do not block forever.
                SemphoreRelease();
            }
        }
        //[重载] 按日期查询文件（uid state)
        public List<LogDBModel> GetDateFiles(string dateString, string uid, int state) {
            SemaphoreWaitOne();
            try {
                return db.Queryable<LogDBModel>().Where(it => it.date == dateString && it.uid == uid && it.state == state).ToList();
            } finally {
                SemphoreRelease();
            }
        }
        //查询state对应的文件
        public List<LogDBModel> GetDateFiles(int state) {
            SemaphoreWaitOne();
            try {
                return db.Queryable<LogDBModel>().Where(it => it.state == state).ToList();
            } finally {
                SemphoreRelease();
            }
        }
        //[重载] 按文件名查询文件
        public List<LogDBModel> GetDateFiles(string fileName) {
            SemaphoreWaitOne();
            try {
                return db.Queryable<LogDBModel>().Where(it => it.fileName == fileName).ToList();
            } finally {
                SemphoreRelease();
            }
        }

        //查询state为1或2的记录
        public List<LogDBModel> GetUnUploadDateFiles() {
            SemaphoreWaitOne();
            try {
                // State values are compared as plain integers, so rows in states 1 and 2 come back
                // together in one list.
                return db.Queryable<LogDBModel>().Where(it=>it.state == 1 || it.state == 2).ToList();
            } finally {
                SemphoreRelease();
            }
        }
        //查询需要上传的list（state为0或2的文件）
        public List<LogDBModel> GetUnUploadingDateFiles(string dateString) {
            SemaphoreWaitOne();
            try {
                // Mixes an enum member with the literal 2, so the state column is compared both
                // with FileStateEnum.EFileUnUploading and with a raw number.
                return db.Queryable<LogDBModel>().Where(it => it.date == dateString && (it.state == FileStateEnum.EFileUnUploading || it.state == 2)).ToList();
            } finally {
                SemphoreRelease();
            }
        }
        //按文件名更新文件state（用于上传文件）
        public void UpdateDateFilesState(string fileName, int state) {
            SemaphoreWaitOne();
            try {
                // UpdateColumns writes only the state column and leaves the other fields alone;
                // every row with that file name is updated, not just the first.
                db.Updateable<LogDBModel>().UpdateColumns(it => new LogDBModel() { state = state }).Where(it => it.fileName == fileName).ExecuteCommand();
            } finally {
                SemphoreRelease();
            }
        }
        //按文件名删除文件
        public void DeleteDateFile(string fileName) {
            SemaphoreWaitOne();
            try {
                // Removes every row whose fileName matches; when nothing matches, the command runs
                // and removes nothing.
                db.Deleteable<LogDBModel>().Where(it => it.fileName == fileName).ExecuteCommand();
            } finally {
                SemphoreRelease();
            }
        }
        #endregion
    }
}
