/*
 * Holds the delayed messages for ImWorkerPool in a set sorted by due time, so Next yields the
 * earliest. Adding, taking and removal by handle or group name all happen under one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WChatSDKLib.IM.Utils
{
    /// <summary>
    /// 优先消息队列
    /// </summary>
    public class PriorityMessageQueue
    {
        /// <summary>
        /// The lock is static, so every queue instance shares it, and each operation holds it for
        /// its whole duration.
        /// </summary>
        private static readonly object SLock = new object();
        /// <summary>
        /// A SortedSet drops an item that compares equal to one already present; the Seq tie-break
        /// keeps distinct messages from colliding.
        /// </summary>
        private readonly SortedSet<Message> _list = new SortedSet<Message>(new MessageComparer());

        public void Add(Message message)
        {
            lock (SLock)
            {
                _list.Add(message);
            }
        }

        /// <summary>
        /// 如果存在则移除
        /// </summary>
        /// <param name="what"></param>
        public void Remove(int what)
        {
            lock (SLock)
            {
                _list.RemoveWhere(message => message.What == what);
            }
        }

        /// <summary>
        /// 如果存在则移除
        /// </summary>
        /// <param name="groupName"></param>
        public void Remove(string groupName)
        {
            lock (SLock)
            {
                // string.Equals makes a null group name match messages that have no group.
                _list.RemoveWhere(message => string.Equals(message?.GroupName, groupName));
            }
        }

        public int Count
        {
            get
            {
                lock (SLock)
                {
                    return _list.Count;
                }
            }
        }

        public bool IsEmpty
        {
            get
            {
                lock (SLock)
                {
                    return _list.Count <= 0;
                }
            }
        }

        /// <summary>
        /// 获取下一个
        /// </summary>
        /// <returns></returns>
        public Message Next()
        {
            lock (SLock)
            {
                // FirstOrDefault on a SortedSet yields its smallest element, here the earliest
                // When, and removing it under the same lock keeps two callers from taking one
                // message.
                var message = _list.FirstOrDefault();

                if (message != null)
                {
                    _list.Remove(message);
                }

                return message;
            }
        }

        private class MessageComparer : IComparer<Message>
        {
            /// <summary>
            /// Orders by When, then by What, then by creation order; null sorts first.
            /// </summary>
            public int Compare(Message x, Message y)
            {
                if (x == null && y == null)
                    return 0;

                if (x != null && y == null)
                    return 1;

                if (x == null && y != null)
                    return -1;

                if (x.When > y.When)
                    return 1;

                if (x.When < y.When)
                    return -1;

                var what = x.What.CompareTo(y.What);
                return what != 0 ? what : x.Seq.CompareTo(y.Seq);
            }
        }
    }
}
