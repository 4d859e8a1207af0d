/*
 * Runs work items on the .NET thread pool, either at once or after a delay. Delayed items become
 * Message objects in a PriorityMessageQueue ordered by due time. The first delayed item starts one
 * background dispatcher thread, which takes the earliest message and hands it to the thread pool
 * once it is due, or else puts it back and sleeps briefly. A delayed item, or a whole named group,
 * can be cancelled by its integer handle only while still queued.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace WChatSDKLib.IM.Utils
{
    public class ImWorkerPool
    {
        private const string TAG = "ImWorkerPool";
        public delegate void RunTargetMethod();

        private static readonly object SLock = new object();

        /// <summary>
        /// Static initializers run in declaration order, so SLock exists before Get runs here;
        /// _pool has no initializer and keeps the instance Get stored.
        /// </summary>
        public static ImWorkerPool Instance = Get();

        private static ImWorkerPool _pool;

        private readonly PriorityMessageQueue _messages = new PriorityMessageQueue();

        private readonly AtomicBool _isRunning = new AtomicBool(false);

        private ImWorkerPool()
        {
        }

        public int RunTask(IRunner runner, long delayMillis = 0, string groupName = null)
        {
            // A delay of zero or less bypasses the queue and returns -1, since nothing was queued.
            if (delayMillis <= 0)
            {
                _FireRun(runner);
                return -1;
            }
            // When is an absolute due time in Unix milliseconds: a 500 ms delay requested at
            // 1,000,000 gives 1,000,500.
            var message = new Message()
            {
                Runner = runner,
                GroupName = groupName,
                When = TimeUtils.CurrentTimeMillis() + delayMillis
            };

            return AddTask(message);
        }

        public int RunTask(RunTargetMethod targetMethod, long delayMillis = 0, string groupName = null)
        {
            if (delayMillis <= 0)
            {
                _FireRun(targetMethod);
                return -1;
            }
            var message = new Message()
            {
                TargetMethod = targetMethod,
                GroupName = groupName,
                When = TimeUtils.CurrentTimeMillis() + delayMillis
            };

            return AddTask(message);
        }

        private int AddTask(Message msg)
        {
            // The message's own hash code becomes its What, so the number returned to the caller
            // is what RemoveIfNotRun(int) later matches.
            var hcode = msg.GetHashCode();
            msg.What = hcode;
            _messages.Add(msg);
            Check();
            return hcode;
        }

        /// <summary>
        /// 移除(what)
        /// </summary>
        /// <param name="what"></param>
        public void RemoveIfNotRun(int what)
        {
            // 0 is taken to mean no handle and is ignored.
            if (what == 0)
                return;

            _messages.Remove(what);
        }

        /// <summary>
        /// 移除(Group)
        /// </summary>
        /// <param name="groupName"></param>
        public void RemoveIfNotRun(string groupName)
        {
            if (string.IsNullOrEmpty(groupName))
                return;

            _messages.Remove(groupName);
        }

        public static ImWorkerPool Get()
        {
            if (_pool == null)
            {
                lock (SLock)
                {
                    if (_pool == null)
                    {
                        _pool = new ImWorkerPool();
                    }
                }
            }

            return _pool;
        }

        /// <summary>
        /// Starts a background dispatcher thread only when the flag says none is running. The flag
        /// is set here, so two quick calls start one.
        /// </summary>
        private void Check()
        {
            try
            {
                if (_isRunning.Set(true))
                    return;

                var thread = new Thread(DealMsg);
                thread.Name = TAG;
                thread.IsBackground = true;
                thread.Start();
            }
            catch (Exception e)
            {
                _isRunning.Set(false);
                Console.WriteLine(e);
            }
        }

        private void DealMsg()
        {
            try
            {
                _isRunning.Set(true);
                while (true)
                {
                    if (_messages.IsEmpty)
                        continue;

                    var message = _messages.Next();

                    if (message == null)
                        continue;

                    // Anything due within 10 ms runs now, so items may start up to 10 ms early. A
                    // message due in 100 ms is re-added and the thread sleeps 5 ms before looking
                    // again. Re-adding keeps its Seq, so its place among messages with equal When
                    // and What does not change.
                    if (message.When - TimeUtils.CurrentTimeMillis() < 10)
                    {
                        _Run(message);
                    }
                    else
                    {
                        _messages.Add(message);
                        Thread.Sleep(5);
                    }
                }
            }
            finally
            {
                // Clearing the flag when the loop ends by an exception lets the next Check start a
                // new dispatcher.
                _isRunning.Set(false);
            }
        }

        private void _Run(Message message)
        {
            // Runner is used when both Runner and TargetMethod are set; a message with neither
            // does nothing.
            if (message.Runner != null)
            {
                _FireRun(message.Runner);
                return;
            }

            if (message.TargetMethod != null)
            {
                _FireRun(message.TargetMethod);
            }
        }

        private void _FireRun(IRunner runner)
        {
            // Each item runs on a thread-pool thread, and exceptions are logged and swallowed so
            // one failing item does not stop the others.
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    runner?.Run();
                }
                catch (Exception e)
                {
                    ImLog.E(e.ToString());
                }
            });
        }

        private void _FireRun(RunTargetMethod targetMethod)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    targetMethod?.Invoke();
                }
                catch (Exception e)
                {
                    ImLog.E(e.ToString());
                }
            });
        }
    }

    public class Message
    {
        /// <summary>
        /// 用来判断的Code
        /// </summary>
        public int What { get; set; }

        /// <summary>
        /// 组名
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// 执行容器
        /// </summary>
        public IRunner Runner { get; set; }

        /// <summary>
        /// 执行的函数
        /// </summary>
        public ImWorkerPool.RunTargetMethod TargetMethod { get; set; }

        /// <summary>
        /// 运行的时间
        /// </summary>
        internal long When { get; set; }

        private long CreateTime { get; }

        private static long _seq;

        /// <summary>
        /// Creation order, so that the queue keeps two messages with the same When and What apart.
        /// </summary>
        internal long Seq { get; } = Interlocked.Increment(ref _seq);

        public Message()
        {
            CreateTime = TimeUtils.CurrentTimeMillis();
        }
    }
}
