using System;
using System.Windows.Forms;
using System.Windows.Threading;

namespace Renveto.ZPVIP.Notification.AppIconOverlay
{
    /// <summary>
    /// NotifyIcon 只有 MouseMove：移动时算移入，光标离开最后一次移动的位置后算移出
    /// </summary>
    public class NotifyIconMouseHelper
    {
        private readonly DispatcherTimer _timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(300) };
        private System.Drawing.Point _lastPoint;
        private bool _isEnter;

        public event MouseEnterNotifyStatusChangedHandel MouseEnterNotifyStatusChanged;

        public NotifyIconMouseHelper()
        {
            _timer.Tick += CheckMouseLeave;
        }

        public void MouseEnter()
        {
            _lastPoint = Control.MousePosition;
            if (_isEnter) return;

            _isEnter = true;
            _timer.Start();
            MouseEnterNotifyStatusChanged?.Invoke(this, true);
        }

        private void CheckMouseLeave(object sender, EventArgs e)
        {
            if (Control.MousePosition == _lastPoint) return;

            _isEnter = false;
            _timer.Stop();
            MouseEnterNotifyStatusChanged?.Invoke(this, false);
        }
    }
}
