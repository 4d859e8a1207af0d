using System;
using System.Collections.Generic;
using System.Threading;
using Renveto.ZPVIP.Notification.Message;
using Renveto.ZPVIP.Notification.Models;

namespace Renveto.ZPVIP.Notification.Handler
{
    /// <summary>
    /// 通知合并：MergeDelay 内到达的同类型通知只保留最后一条；
    /// 非聊天通知一次只弹一条，其余等上一条关闭后再弹
    /// </summary>
    public class NotifyWaitHandler
    {
        /// <summary>
        /// 合并等待时间，单位毫秒
        /// </summary>
        private const int MergeDelay = 1000;

        private static readonly NotifyWaitHandler Instance = new NotifyWaitHandler();

        private readonly object _lock = new object();
        private readonly List<NotifyMessageBase> _waitList = new List<NotifyMessageBase>();
        private Action<NotifyMessageBase> _handle;
        private Timer _timer;
        private bool _isMerging;
        //非聊天通知正在显示
        private bool _isShowing;

        public static NotifyWaitHandler Get()
        {
            return Instance;
        }

        /// <summary>
        /// 合并完成后的弹框回调
        /// </summary>
        public void registerHandle(Action<NotifyMessageBase> handle)
        {
            _handle = handle;
        }

        public void addMergeNotify(NotifyMessageBase info)
        {
            lock (_lock)
            {
                _waitList.RemoveAll(n => n.Type == info.Type);
                _waitList.Add(info);
                if (_isMerging) return;
                _isMerging = true;
                _timer = new Timer(s =>
                {
                    lock (_lock) _isMerging = false;
                    Dispatch();
                }, null, MergeDelay, Timeout.Infinite);
            }
        }

        /// <summary>
        /// 通知关闭，非聊天通知关闭后放行等待中的下一条
        /// </summary>
        public void closedNotify(NotifyMessageBase info)
        {
            if (info.Type == NotifyType.IM) return;
            lock (_lock) _isShowing = false;
            Dispatch();
        }

        private void Dispatch()
        {
            var ready = new List<NotifyMessageBase>();
            lock (_lock)
            {
                if (_isMerging) return;
                foreach (var info in _waitList)
                {
                    if (info.Type != NotifyType.IM)
                    {
                        if (_isShowing) continue;
                        _isShowing = true;
                    }
                    ready.Add(info);
                }
                _waitList.RemoveAll(ready.Contains);
            }
            if (ready.Count == 0) return;
            Utils.Utils.InvokeOnUIThread(() => ready.ForEach(info => _handle?.Invoke(info)));
        }
    }
}
