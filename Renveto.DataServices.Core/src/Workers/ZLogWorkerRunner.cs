/*
 * Runs one worker's background loop over a queue bounded at 100 messages. AddMessage is the
 * producer side and is called by ZLog from any thread. RealRun, started once by Start, initializes
 * the worker, schedules Check for five seconds later, then takes messages one at a time and hands
 * each to the writer. A shared pending count fires OnStatusBusy when it rises to 1 and
 * OnStatusIdel when it falls to 0.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Renveto.DataServices.Core.Entity;
using Renveto.DataServices.Core.Interfaces;

namespace Renveto.DataServices.Core.Workers
{
    public abstract class ZLogWorkerRunner
    {
        private bool isRunner;
        private readonly object mLock = new object();
        /// <summary>
        /// Counts messages added but not yet written; it is incremented before queuing so that a
        /// message taken at once cannot push the count below zero.
        /// </summary>
        private int msgCounter;

        public ZLogWorkerRunner(ZLogBaseWorkerContext context)
        {
            Context = context;
            MsgQueue = new BlockingCollection<ZLogMessage>(100);
        }


        protected BlockingCollection<ZLogMessage> MsgQueue { get; }

        public ZLogBaseWorkerContext Context { get; }

        public string TAG
        {
            get { return Context.TAG; }
        }


        protected IZLogDebug Debuger
        {
            get { return Context.Debuger; }
        }

        protected IWriter Writer
        {
            get { return Context.Writer; }
        }

        protected IZLogUploader Uploader
        {
            get { return Context.Uploader; }
        }


        public void Start()
        {
            // Checked again under mLock so that concurrent Start calls create only one thread;
            // later calls only log a warning.
            if (!isRunner)
            {
                lock (mLock)
                {
                    if (!isRunner)
                    {
                        isRunner = true;
                        // Background thread: it loops forever, so it must not keep the process alive.
                        var thread = new Thread(RealRun) {IsBackground = true};
                        thread.Name = TAG;
                        thread.Start();
                    }
                    else
                    {
                        Debuger.OnWarn(TAG, "alreadly start!!!!");
                    }
                }
            }
            else
            {
                Debuger.OnWarn(TAG, "alreadly start!!!");
            }
        }

        private void RealRun()
        {
            // Init failures are reported but do not stop the loop.
            try
            {
                // 初始化环境
                Init();
            }
            catch (Exception e)
            {
                Debuger.OnError(TAG, e.ToString());
            }

            try
            {
                // Check runs on the thread pool after 5 seconds, concurrently with writing;
                // exceptions thrown inside it stay in the task, and this catch only covers
                // scheduling.
                Task.Run(async () =>
                {
                    await Task.Delay(TimeSpan.FromSeconds(5));
                    Check();
                });
            }
            catch (Exception e)
            {
                Debuger.OnError(TAG, e.ToString());
            }

            while (true)
            {
                if (Writer.IsLogReadyWrite())
                {
                    // 阻塞队列
                    var message = MsgQueue.Take();
                    try
                    {
                        Writer.WriteLog(message);
                    }
                    catch (Exception e)
                    {
                        Debuger.OnError(TAG, e.ToString());
                    }

                    // Decremented after the write, so OnStatusIdel fires once the last pending
                    // message has been written, not merely dequeued.
                    if (MsgCounterDecAndGet() <= 0)
                    {
                        OnStatusIdel();
                    }
                }
            }
        }


        private int MsgCounterDecAndGet()
        {
            return Interlocked.Decrement(ref msgCounter);
        }

        private int MsgCounterIncAndGet()
        {
            return Interlocked.Increment(ref msgCounter);
        }

        /// <summary>
        /// Never blocks: TryAdd fails at once when 100 messages are queued, and the caller gets
        /// false. For example, the count goes from 0 to 1 and fires OnStatusBusy; if TryAdd then
        /// fails, the count returns to 0 without OnStatusIdel.
        /// </summary>
        public bool AddMessage(ZLogMessage message)
        {
            if (MsgCounterIncAndGet() == 1)
            {
                OnStatusBusy();
            }

            if (MsgQueue.TryAdd(message))
            {
                return true;
            }

            // Dropped: undo the count and recycle it, as the writer would have.
            MsgCounterDecAndGet();
            message.Recycle();
            return false;
        }

        public abstract void Check();


        public abstract void FlushLogBuffer();

        protected abstract void Init();

        public abstract void Upload(ZLogUploadType type);

        protected virtual void OnStatusIdel()
        {
        }

        protected virtual void OnStatusBusy()
        {
        }
    }
}
