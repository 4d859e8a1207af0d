/*
 * A lazily created singleton that sends the user-tag update and turns the outcome into the
 * caller's success or failure callback. A transport failure forwards its exception. A reply whose
 * result is not 1 also counts as failure.
 */
using System;
using System.Diagnostics;
using ZENLELIA.Windows.ServerApi;
using Renveto.IMUILib.Chat.Data.Tag.Task;
using Renveto.ZPVIP.Protocol.ZLog;

namespace Renveto.IMUILib.Chat.Data.Tag
{

    public class UserTagDataSource: IUserTagDataSource
    {

        private string TAG = "UserTagDataSource";

        private static UserTagDataSource _instance = null;
        private static readonly object syncLocker = new object();

        private UserTagDataSource()
        {
        }

        /// <summary>
        /// Double-checked locking, as in the fast-reply data source: the lock is taken only while
        /// no instance exists.
        /// </summary>
        public static UserTagDataSource Instance()
        {
            if (_instance == null)
            {
                lock (syncLocker)
                {
                    if (_instance == null)
                        _instance = new UserTagDataSource();
                }
            }
            return _instance;
        }


        public void SetUserTag(string cUserId, int tagId, SetUserTagSuccess success, SetUserTagFailed failed) {
            UserTagSetTask task = new UserTagSetTask(cUserId, tagId);
            task
                .OnSuccess((content) => {
                    // Example: result 1 passes the UserTagBean to success; result 0 calls failed
                    // with an empty Exception whose message carries no reason.
                    if (content.Data.result == 1)
                    {
                        Log.Debug("设置用户TAG成功", TAG);
                        success(content.Data);
                    } else {
                        Log.Debug("设置用户TAG成功失败", TAG);
                        failed(new Exception());
                    }
                })
                .OnFail((exception) => {
                    Log.Debug("设置用户TAG成功失败: " + exception.Message, TAG);
                    failed(exception);
                })
                .ExecGet();
        }

    }
}
