/**
 * 会话管理逻辑
 */

using System;
using System.Collections.Generic;
using WChatCPPWarpLib;
using WChatCPPWarpLib.Bean;
using static WChatCPPWarpLib.Define;
using WChatCPPWarpLib.PBBean;
using WChatSDKLib.IM.Interface;
// ReSharper disable ConvertIfStatementToSwitchStatement

namespace WChatSDKLib.IM.Core
{
    /// <summary>
    /// Wraps the native WChat client's talk (conversation) calls. Apart from the callback
    /// registration in the constructor, every query or update sent to the native layer is queued on
    /// the ImWorkerPool. Results come back through listener objects or delegates rather than return
    /// values.
    /// </summary>
    internal class ImChatLogic : IChatApi
    {
        private const string TAG = "ImChatLogic";

        /// <summary>
        /// Subscribes to native talk-list changes. The registered callback is the only caller of
        /// NotifyTalkListChanged.
        /// </summary>
        public ImChatLogic()
        {
            WChat.RegTalkChangeCb(CbTalkChanged);
        }

        private void CbTalkChanged(int code, TalkList talks)
        {
            // Converts the native list and notifies listeners on a worker-pool thread, not on the
            // thread the native callback arrives on.
            Utils.ImWorkerPool.Get().RunTask(()=>{ NotifyTalkListChanged(code, ImTalk.FromList(talks)); });
        }

        /// <summary>
        /// Resolved through ImSdkMgr on every access, so the nested task classes can also reach the
        /// native client even though they hold no reference to this instance.
        /// </summary>
        private static WChatCpp WChat => ImSdkMgr.Get().WChat;

        private static void LogD(string msg)
        {
            Utils.ImLog.D(msg, TAG);
        }

        private static void LogE(string msg)
        {
            Utils.ImLog.E(msg, TAG);
        }

        #region -----------------会话@begin--------------------
        /// <summary>
        /// Uses ChatLogicHelper.DefTalkTypes as the talk-type filter.
        /// </summary>
        public void FetchRecentTalks(int maxCount, RecentTalksFetchListener cb)
        {
            FetchRecentTalks(ChatLogicHelper.DefTalkTypes, maxCount, cb);
        }

        public void FetchRecentTalks(int[] talkTypes, int maxCount, RecentTalksFetchListener cb)
        {
            // A zero or negative count returns at once, and the callback is never invoked.
            if (maxCount <= 0)
            {
                return;
            }

            //异步获取到之后会回调
            if (maxCount > ImConstant.MaxChatListFetchSize)
            {
                // Larger requests are clamped rather than rejected. For example, if
                // MaxChatListFetchSize were 100, a request for 500 would fetch 100.
                maxCount = ImConstant.MaxChatListFetchSize;
            }

            // The wrapper sits between the task and the caller's listener, so refer data is
            // refreshed before the caller sees the talks.
            Utils.ImWorkerPool.Get().RunTask(new FetchRecentTalksTask(talkTypes, maxCount, new RecentTalksFetchListenerWarp(cb)));
        }

        /// <summary>
        /// Decorates the caller's listener. It refreshes ImSdkMgr.ReferMgr from each talk's last
        /// message, then forwards the unchanged arguments.
        /// </summary>
        private class RecentTalksFetchListenerWarp : RecentTalksFetchListener
        {
            private readonly RecentTalksFetchListener _proxy;

            public RecentTalksFetchListenerWarp(RecentTalksFetchListener proxy)
            {
                _proxy = proxy;
            }
            public void OnFetchRecentTalks(int retCode, List<ImTalk> talks, int unReadCount)
            {
                //更新上下文缓存
                if (talks != null && talks.Count > 0)
                {
                    foreach (var talk in talks)
                    {
                        // Each talk is updated in its own try block, so one failing refer update
                        // is logged and the rest of the list is still processed.
                        try
                        {
                            // The last argument is 0 when the last message was sent by this user
                            // and 1 otherwise, which includes the case of no last message. A
                            // missing last message also yields an update time of 0.
                            ImSdkMgr.ReferMgr.UpdateRefer(talk?.OtherUser, talk?.LastMsg?.Refer, talk?.LastMsg?.UpdateTime ?? 0L, talk?.LastMsg?.IsSendBySelf == true ? 0 : 1);
                        }
                        catch (Exception e)
                        {
                            Utils.ImLog.E(e);
                        }
                    }
                }
                // Forwards even an error result or a null list. A null caller listener is
                // tolerated here.
                _proxy?.OnFetchRecentTalks(retCode, talks, unReadCount);
            }
        }

        private sealed class FetchRecentTalksTask : Utils.IRunner
        {
            private readonly int[] _talkTypes;
            private readonly int _maxCount;
            private readonly RecentTalksFetchListener _cb;

            public FetchRecentTalksTask(int[] talkTypes, int maxCount, RecentTalksFetchListener cb)
            {
                _talkTypes = talkTypes;
                _maxCount = maxCount;
                _cb = cb;
            }

            /// <summary>
            /// Success is tested against ErrCodeHelper.Code(ErrCode.SUCCEED). On any other code the
            /// listener gets a null talk list, while the unread count is passed through either way,
            /// converted to int.
            /// </summary>
            public void Run()
            {
                WChat.FetchTalksAsync(_talkTypes, _maxCount, (code, talks, unReadCount) =>
                {
                    List<ImTalk> talkList = null;
                    if (code == ErrCodeHelper.Code(ErrCode.SUCCEED))
                    {
                        talkList = ImTalk.FromList(talks);
                    }
                    // _cb is not null here, because the only construction of this task passes a
                    // new wrapper.
                    _cb.OnFetchRecentTalks(code, talkList, (int)unReadCount);
                });
            }
        }

        public void FetchTalk(ImUser user, ChatApiHelper.OnFetchTalkResult listener)
        {
            // Throws ArgumentNullException for a null user and also for a user whose
            // CheckIdInvalid is true.
            if (user == null || user.CheckIdInvalid())
            {
                throw new ArgumentNullException(nameof(user));
            }

            Utils.ImWorkerPool.Get().RunTask(new FetchTalkTask(user, listener));
        }

        private class FetchTalkTask : Utils.IRunner
        {
            private readonly ImUser _user;
            private readonly ChatApiHelper.OnFetchTalkResult _cb;

            public FetchTalkTask(ImUser user, ChatApiHelper.OnFetchTalkResult cb)
            {
                _user = user;
                _cb = cb;
            }

            public void Run()
            {
                // ImTalk.From is applied to whatever the native layer returns, whatever the code.
                // The listener receives the talk first and the code second, and a null listener is
                // skipped.
                WChat.GetTalkAsync(_user, (code, talk) => { _cb?.Invoke(ImTalk.From(talk), code); });
            }
        }

        public void RegTalkListChangedListener(ITalkListChangedListener listener)
        {
            _talksChangedCbs.Add(listener);
        }

        public void UnRegTalkListChangedListener(ITalkListChangedListener listener)
        {
            _talksChangedCbs.Remove(listener);
        }

        /// <summary>
        /// Listener set for talk-list changes. Registration happens on caller threads, while
        /// notification runs on the worker pool.
        /// </summary>
        private readonly Utils.SafeHashSet<ITalkListChangedListener> _talksChangedCbs = new Utils.SafeHashSet<ITalkListChangedListener>();

        private void NotifyTalkListChanged(int retCode, List<ImTalk> talks)
        {
            if (_talksChangedCbs.IsEmpty)
            {
                return;
            }

            // Iterates the set's Clone() result rather than the set itself. Each listener runs in
            // its own try block, so one that throws is logged and the others still receive the
            // change.
            foreach (var item in _talksChangedCbs.Clone())
            {
                try
                {
                    item?.OnTalkListChanged(retCode, talks);
                }
                catch (Exception e)
                {
                    LogE($"NotifyTalkListChanged::>>{e}");
                }
            }
        }
        #endregion -----------------会话@end--------------------

        #region 当前聊天窗口
        //内核是无状态的，如果需要聊天互动事件就自己维护当前处于活跃的聊天窗口,切换到后台或退出时，调用UnSetActiveTalk
        private ImUser CurActiveTalkUser { get; set; }

        /// <summary>
        /// The current user is recorded synchronously, so GetCurActiveTalkUser reflects it at once.
        /// The native ActiveTalk call runs later on the worker pool.
        /// </summary>
        public void SetActiveTalk(ImUser user)
        {
            CurActiveTalkUser = user ?? throw new ArgumentNullException(nameof(user));
            Utils.ImWorkerPool.Get().RunTask(() => { WChat.ActiveTalk(user); });
        }

        public void SetActiveTalk(ImTalk talk)
        {
            if (talk == null || talk.CheckInvalid())
            {
                throw new ArgumentNullException(nameof(talk));
            }

            // The talk is validated with CheckInvalid. Its OtherUser is then checked again for
            // null by the user overload.
            SetActiveTalk(talk.OtherUser);
        }

        public void UnSetActiveTalk(ImUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            // Clears the recorded user regardless of which user is passed in. Only the native
            // DeActiveTalk call receives the specific user.
            CurActiveTalkUser = null;
            Utils.ImWorkerPool.Get().RunTask(() => { WChat.DeActiveTalk(user); });
        }

        public void UnSetActiveTalk(ImTalk talk)
        {
            if (talk == null || talk.CheckInvalid())
            {
                throw new ArgumentNullException(nameof(talk));
            }

            UnSetActiveTalk(talk.OtherUser);
        }
        #endregion

        /// <summary>
        /// Returns the user last set by SetActiveTalk, or null before any call or after
        /// UnSetActiveTalk.
        /// </summary>
        public ImUser GetCurActiveTalkUser()
        {
            return CurActiveTalkUser;
        }

        #region -----------------会话已读状态回执@begin--------------------
        public void AckTalkShow(ImUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            Utils.ImWorkerPool.Get().RunTask(() => { WChat.AckTalkShowAsync(user); });
        }
        public void AckTalkShow(ImTalk talk)
        {
            if (talk == null)
            {
                throw new ArgumentNullException(nameof(talk));
            }

            // Unlike the active-talk overloads, the talk is not checked with CheckInvalid. A null
            // OtherUser surfaces as an ArgumentNullException named user.
            AckTalkShow(talk.OtherUser);
        }

        public void AckTalksShow(List<ImUser> users)
        {
            if (users == null)
            {
                throw new ArgumentNullException(nameof(users));
            }

            // Only the list reference is checked. An empty list or null elements go to the native
            // call as they are.
            Utils.ImWorkerPool.Get().RunTask(() => { WChat.AckTalksShowAsync(users); });
        }
        #endregion -----------------会话已读状态回执@end--------------------

        #region 会话草稿@begin
        /// <summary>
        /// Checks the draft before the user, serializes the draft with ToJsonStr and converts the
        /// talk type with Code(). The callback receives the native error code and the original
        /// user, not the error message.
        /// </summary>
        public void UpdateDraft(ImUser user, ImDraft draft, Action<int, ImUser> cb = null, TalkType talkType = TalkType.NORMAL)
        {
            if (draft == null)
            {
                throw new ArgumentNullException(nameof(draft));
            }
            if (user == null || user.CheckIdInvalid())
            {
                throw new ArgumentNullException(nameof(user));
            }

            Utils.ImWorkerPool.Get().RunTask(() =>
            {
                WChat.UpdateDraftAsync(user, talkType.Code(), draft.ToJsonStr(), 
                    (errCode, errMsg) => { cb?.Invoke(errCode, user); });
            });
        }
        //仅更新时间
        public void OnlyUpdateDraftTime(ImUser user, long time = 0, Action<int, ImUser> cb = null, TalkType talkType = TalkType.NORMAL)
        {
            if (user == null || user.CheckIdInvalid())
            {
                throw new ArgumentNullException(nameof(user));
            }

            // A zero or negative time, including the default 0, is replaced by the current time in
            // milliseconds.
            if (time <= 0)
            {
                time = Utils.TimeUtils.CurrentTimeMillis();
            }

            // Works in two queued steps: FetchTalk reads the stored talk, and its callback calls
            // UpdateDraft, which queues the write. If the talk is found, its existing draft keeps
            // its content and only UpdateTime changes. On any error code or a null talk, a new
            // ImDraft carrying only the time is written instead.
            FetchTalk(user, (talk, code) =>
            {
                if (code == ErrCodeHelper.Code(ErrCode.SUCCEED) && talk != null)
                {
                    var draft = talk.Draft;
                    draft.UpdateTime = time;
                    UpdateDraft(user, draft, cb, talkType);
                }
                else
                {
                    UpdateDraft(user, new ImDraft { UpdateTime = time }, cb, talkType);
                }
            });

        }

        #endregion

    }
}
