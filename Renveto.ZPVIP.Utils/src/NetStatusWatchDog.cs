/*
 * Polls connectivity on a thread-pool timer and raises two events whenever the polled status
 * differs from the stored one. The status lives in one int field that is read and written through
 * Interlocked. The constructor seeds it with a first poll, so no event fires for the starting
 * state. The timer holds only a weak reference to the watchdog, so an undisposed instance can
 * still be collected, and its finalizer then stops the timer.
 */
using System;
using System.Threading;

namespace Renveto.ZPVIP.Utils
{
    public class NetStatusWatchDog : IDisposable
    {
        public delegate void OnNetStatusChanged(int status);

        public delegate void OnNetAvailableChanged(bool available);

        private const int DEF_INTERVAL_MS = 1000;
        private readonly Timer _timer = null;

        public const int NetStatusUnknown = 0;
        public const int NetStatusConnected = 1;
        public const int NetStatusDisconnected = 2;
        private int _netStatusCode = NetStatusUnknown;
        private bool _disposed = false;

        public event OnNetStatusChanged NetStatusChangedEvents;
        public event OnNetAvailableChanged NetAvailableChangedEvents;

        public NetStatusWatchDog(int interval = DEF_INTERVAL_MS)
        {
            // Zero or negative intervals fall back to 1000 ms.
            if (interval <= 0)
            {
                interval = DEF_INTERVAL_MS;
            }

            SetAndGet(NetStatusUnknown);
            SetAndGet(_GetNetStatus());

            _timer = new Timer(
                Timer_Elapsed,
                new WeakReference<NetStatusWatchDog>(this),
                interval, interval);
        }

        private static void Timer_Elapsed(object state)
        {
            if (((WeakReference<NetStatusWatchDog>)state).TryGetTarget(out var watchDog))
            {
                // Once the watchdog has been collected, TryGetTarget fails and the tick does
                // nothing.
                watchDog?.NotifyNetStatusChanged(_GetNetStatus());
            }
        }

        private static int _GetNetStatus()
        {
            try
            {
                return NetworkUtils.IsConnected() ? NetStatusConnected : NetStatusDisconnected;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            // Reached only when the check throws, so a failure reports Unknown, which on a tick
            // counts as a change.
            return NetStatusUnknown;
        }

        private int SetAndGet(int newValue)
        {
            Interlocked.Exchange(ref _netStatusCode, newValue);
            return newValue;
        }

        private int Get()
        {
            // Swapping Unknown for Unknown never alters the field, so this is just an atomic read.
            return Interlocked.CompareExchange(ref _netStatusCode, NetStatusUnknown, NetStatusUnknown);
        }

        private void NotifyNetStatusChanged(int newValue)
        {
            try
            {
                // One atomic swap, so of two overlapping ticks only one sees the change.
                var oldValue = Interlocked.Exchange(ref _netStatusCode, newValue);
                if (oldValue == newValue)
                {
                    return;
                }

                NetStatusChangedEvents?.Invoke(newValue);
                // Availability rereads the field, so a racing tick may make it disagree with
                // newValue.
                NetAvailableChangedEvents?.Invoke(IsNetAvailable);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        public int NetStatus => Get();
        public bool IsNetAvailable => NetStatus == NetStatusConnected;

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _timer?.Dispose();
            _disposed = true;
        }

        ~NetStatusWatchDog()
        {
            Dispose();
        }
    }
}
