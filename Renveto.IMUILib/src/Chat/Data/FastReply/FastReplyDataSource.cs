/*
 * A lazily created singleton that wraps the fast-reply REST tasks and keeps an in-memory map from
 * reply id to content. GetFastReply answers from the map whenever it is non-empty; otherwise it
 * fetches the list and refills the map. After a successful add, update or delete, the map is
 * patched so later gets reflect the change without a request. Each success handler calls the
 * caller's callback before it touches the map, and failures only log and forward the exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Renveto.IMUILib.Chat.Data.FastReply.Bean;
using Renveto.IMUILib.Chat.Data.FastReply.Task;
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.Utils;

namespace Renveto.IMUILib.Chat.Data.FastReply
{
    class FastReplyDataSource: IFastReplyDataSource
    {

        private string TAG = "FastReplyDataSource";

        /// <summary>
        /// An empty map means the list must be fetched; a server list with no entries leaves it
        /// empty, so every later get goes back to the server.
        /// </summary>
        Dictionary<string, string> replyList = new Dictionary<string, string>();

        private static FastReplyDataSource _instance = null;
        private static readonly object syncLocker = new object();


        private FastReplyDataSource() {
        }

        /// <summary>
        /// Double-checked locking: the outer check skips the lock once the instance exists, and the
        /// inner one stops two threads from both creating it.
        /// </summary>
        public static FastReplyDataSource Instance() {
            if (_instance == null)
            {
                lock (syncLocker)
                {
                    if (_instance == null)
                        _instance = new FastReplyDataSource();
                }
            }
            return _instance;
        }

        /// <summary>
        /// Posts the reply text; on success the caller receives the parsed ReplyAddBean, whose
        /// MessageId becomes the cache key.
        /// </summary>
        public void AddFastReply(string message, AddFastReplySuccess success, AddFastReplyFailed failed) {
            ReplyAddTask task = new ReplyAddTask(message);
            task
                .OnSuccess((content) =>
                {
                    Trace.WriteLine(TAG + "添加快捷回复成功");
                    success(content.Data);
                    // A duplicate id that is already cached is ignored rather than overwritten.
                    // The caller is notified before the cache is updated. An empty cache holds no
                    // fetched list, so the reply is left for the next fetch to bring in.
                    if (replyList.Count > 0 && !replyList.ContainsKey(content.Data.MessageId)) {
                        replyList.Add(content.Data.MessageId, content.Data.Content);
                    }
                })
                .OnFail((exception) => {
                    Trace.WriteLine(TAG + "添加快捷回复失败:" + exception.Message);
                    failed(exception);
                })
                .ExecPost();
        }

        /// <summary>
        /// Posts the id and new text; the cache is only rewritten for an id it already holds, and
        /// an unknown id is not added.
        /// </summary>
        public void UpdateFastReply(string messageId, string message, UpdateFastReplySuccess success, UpdateFastReplyFailed failed) {
            ReplyUpdateTask task = new ReplyUpdateTask(messageId, message);
            task
                .OnSuccess((content) =>
                {
                    Log.Debug("更新快捷回复成功", TAG);
                    success();
                    if (replyList.ContainsKey(messageId)) {
                        replyList[messageId] = message;
                    }
                })
                .OnFail((exception) =>
                {
                    Log.Debug("更新快捷回复失败:" + exception.Message, TAG);
                    failed(exception);
                })
                .ExecPost();
        }

        /// <summary>
        /// Sent as GET, unlike add and update. Removing the last cached entry empties the map, so
        /// the next get fetches from the server again.
        /// </summary>
        public void DeleteFastReply(string messageId, DeleteFastReplySuccess success, DeleteFastReplyFailed failed) {
            ReplyDeleteTask task = new ReplyDeleteTask(messageId);
            task
                .OnSuccess((content) =>
                {
                    Log.Debug("删除快捷回复成功", TAG);
                    success();
                    if (replyList.ContainsKey(messageId)) {
                        replyList.Remove(messageId);
                    }
                })
                .OnFail((exception) =>
                {
                    Log.Debug("删除快捷回复失败:" + exception.Message, TAG);
                    failed(exception);
                })
                .ExecGet();
        }

        public void GetFastReply(GetFastReplySuccess success, GetFastReplyFailed failed) {
            // Example: with three cached entries, three new ReplyGetData objects go to success
            // before this method returns, and no request is made.
            if (replyList.Count > 0) {
                List<ReplyGetData> repData = new List<ReplyGetData>();
                foreach (var item in replyList)
                {
                    repData.Add(new ReplyGetData(item.Key, item.Value));
                }
                success(repData);
                return;
            }
            ReplyGetTask task = new ReplyGetTask();
            task
                .OnSuccess((content) =>
                {
                    Log.Debug("获得快捷回复成功", TAG);
                    // This task's data is the raw JSON text, parsed here; if parsing yields null,
                    // the caller's failed gets a NullReferenceException.
                    ReplyGetBean replyGetBean = JsonUtils.ToObject<ReplyGetBean>(content.Data);
                    if (replyGetBean == null) {
                        failed(new NullReferenceException("replyGetBean is null !!!"));
                        return;
                    }

                    success(replyGetBean.Data);
                    // The map is cleared and rebuilt from the fresh list so it matches the server
                    // exactly.
                    replyList.Clear();
                    foreach (var item in replyGetBean.Data)
                    {
                        replyList.Add(item.MessageId, item.Content);
                    }
                })
                .OnFail((exception) =>
                {
                    Log.Debug("获得快捷回复失败:" + exception.Message, TAG);
                    failed(exception);
                })
                .ExecGet();
        }
    }
}
