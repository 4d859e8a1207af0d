/*
 * Runs a callback once after a delay in whole seconds, or again after every delay when looping,
 * driven by a timer that ticks each second. Each tick compares the time since BeginTime with the
 * delay, runs the callback once it is reached, then restarts the count. ResetBegin pushes the
 * deadline back. A one-shot worker disposes itself after its first callback, and the finalizer
 * disposes it if the owner never does.
 */
namespace Renveto.ZPVIP.Utils
{
    using System;
    using System.Threading;

    // 延迟时间线程处理
    public class DelayTimeWorker : IDisposable
    {
        //默认时间间隔是1000ms
        private const int DEF_INTERVAL_MS = 1000;

        //定时器
        private readonly System.Threading.Timer _timer;

        public delegate void OnWorkerCall();

        private OnWorkerCall WorkerCall
        {
            get;
            set;
        }

        // 延迟回调的时间，默认1秒
        private int _delayTimeSec = 1;

        // 计算已过时间
        private long BeginTime
        {
            get;
            set;
        } = DateUtil.CurrentTimeMillis();

        /**
         * @param delayTimeSec    延迟回调的时间 单位 秒, 达到延迟时间会回调，单位秒必须 >= 1
         * @param isLoop          是否循环计时
         */
        public DelayTimeWorker(OnWorkerCall call, int delayTimeSec, bool isLoop = false)
        {
            WorkerCall = call;
            DelayTimeSec = delayTimeSec;
            IsLoop = isLoop;
            // The timer holds only a weak reference, so a running timer does not keep an otherwise
            // unreferenced worker alive; the first tick comes after one second.
            _timer = new Timer(Timer_Elapsed, new WeakReference<DelayTimeWorker>(this), DEF_INTERVAL_MS, DEF_INTERVAL_MS);
        }

        private static void Timer_Elapsed(object state)
        {
            if (((WeakReference<DelayTimeWorker>)state).TryGetTarget(out DelayTimeWorker worker))
            {
                worker?.OnTimerCall();
            }
        }

        // 回调是否正在执行
        private int _calling;

        // 是否循环
        private bool IsLoop
        {
            get;
            set;
        }

        // 定时器事件监听
        private void OnTimerCall()
        {
            // A tick that comes while an earlier tick still runs the callback is skipped, so the
            // callback never runs twice at once.
            if (Interlocked.Exchange(ref _calling, 1) != 0)
            {
                return;
            }

            // 检查是否达到设定时间
            if (DateUtil.CurrentTimeMillis() - BeginTime >= DelayTimeSec * DEF_INTERVAL_MS)
            {
                CallEvents();
                // Taken after the callback returns, so the next loop interval counts from its end.
                BeginTime = DateUtil.CurrentTimeMillis();
            }

            Interlocked.Exchange(ref _calling, 0);
        }

        private void CallEvents()
        {
            try
            {
                WorkerCall?.Invoke();
            }
            catch(Exception e)
            {
                Console.WriteLine(e);
            }

            // 循环计时不释放
            if (IsLoop)
            {
                return;
            }
                
            Dispose();
        }

        // 最低 1 秒
        private int DelayTimeSec
        {
            get => _delayTimeSec;
            // Values of 0 or below also become 1.
            set => _delayTimeSec = value <= 1 ? 1 : value;
        }

        // 重置计时开始时间
        public void ResetBegin()
        {
            BeginTime = DateUtil.CurrentTimeMillis();
        }

        private bool _disposed;

        // 释放计时器
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
                
            WorkerCall = null;
            _timer?.Dispose();
            _disposed = true;
        }

        ~DelayTimeWorker()
        {
            Dispose();
        }
    }
}
