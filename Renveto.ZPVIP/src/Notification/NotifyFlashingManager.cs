using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Threading;

namespace Renveto.ZPVIP.Notification
{
    /// <summary>
    /// 任务栏和托盘图标闪烁，主窗口获得焦点时停止
    /// </summary>
    public static class NotifyFlashingManager
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct FLASHWINFO
        {
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }

        [DllImport("user32.dll")]
        private static extern bool FlashWindowEx(ref FLASHWINFO pwfi);

        private const uint FLASHW_STOP = 0;
        private const uint FLASHW_ALL = 3;
        private const uint FLASHW_TIMERNOFG = 12;

        private static NotifyIcon _notifyIcon;
        private static Icon _icon;
        private static DispatcherTimer _iconTimer;

        /// <summary>
        /// 是否在闪烁
        /// </summary>
        public static bool IsFlashing { get; private set; }

        /// <summary>
        /// 闪烁窗口，窗口已激活时不闪
        /// </summary>
        public static void FlashWindow(Window window, uint count, int timeout)
        {
            if (window == null || window.IsActive) return;

            IsFlashing = true;
            window.Activated -= WindowActivated;
            window.Activated += WindowActivated;
            Flash(window, FLASHW_ALL | FLASHW_TIMERNOFG, count, (uint)timeout);
        }

        public static void StopFlashingWindow(Window window)
        {
            if (window == null) return;
            Flash(window, FLASHW_STOP, 0, 0);
        }

        /// <summary>
        /// 托盘图标闪烁，随窗口闪烁一起开始
        /// </summary>
        public static void FlashIcon(NotifyIcon notifyIcon)
        {
            if (!IsFlashing || notifyIcon == null || _iconTimer != null) return;

            _notifyIcon = notifyIcon;
            _icon = notifyIcon.Icon;
            _iconTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
            _iconTimer.Tick += (s, e) => _notifyIcon.Icon = _notifyIcon.Icon == null ? _icon : null;
            _iconTimer.Start();
        }

        public static void StopFlashIcon()
        {
            IsFlashing = false;
            if (_iconTimer == null) return;

            _iconTimer.Stop();
            _iconTimer = null;
            _notifyIcon.Icon = _icon;
        }

        private static void WindowActivated(object sender, EventArgs e)
        {
            var window = (Window)sender;
            window.Activated -= WindowActivated;
            StopFlashingWindow(window);
            StopFlashIcon();
        }

        private static void Flash(Window window, uint flags, uint count, uint timeout)
        {
            var info = new FLASHWINFO
            {
                hwnd = new WindowInteropHelper(window).Handle,
                dwFlags = flags,
                uCount = count,
                dwTimeout = timeout
            };
            info.cbSize = (uint)Marshal.SizeOf(info);
            FlashWindowEx(ref info);
        }
    }
}
