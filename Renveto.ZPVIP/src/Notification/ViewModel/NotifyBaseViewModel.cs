/*
 * Wraps a toast notification with a one-shot timer that closes it after five seconds unless
 * extended. Closing stops and disposes the timer, then closes the base notification.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Timers;
using ToastNotifications.Core;
using Renveto.ZPVIP.Notification.Models;

namespace Renveto.ZPVIP.Notification.ViewModel
{
    public class NotifyBaseViewModel : NotificationBase
    {
        /// <summary>
        /// 计时器，用于控制通知消失
        /// </summary>
        private Timer timer;

        /// <summary>
        /// 显示的信息
        /// </summary>
        public virtual NotifyMessageBase NotifyInfo { get; set; }

        /// <summary>
        /// 延时时间，默认5秒
        /// </summary>
        private double interval = 5000;

        public NotifyBaseViewModel(string message, MessageOptions options) : base(message, options)
        {
            //初始化计时器
            this.timer = new Timer(interval);
            // AutoReset false makes the timer fire once, so Elapsed triggers Close a single time;
            // Enabled true starts the countdown during construction.
            this.timer.AutoReset = false;
            this.timer.Enabled = true;
            this.timer.Elapsed += this.Elapsed;
        }

        public override NotificationDisplayPart DisplayPart
        {
            get { return null; }
        }
        /// <summary>
        /// 延长关闭的时间
        /// </summary>
        /// <param name="interval">单位是毫秒</param>
        public virtual void DelayCloseTime(long interval)
        {
            // Adds to the current delay, e.g. 5000 plus 3000 gives 8000 ms.
            this.timer.Interval += interval;
        }

        /// <summary>
        /// Declared with new, so the timer cleanup runs only when called through this type or a
        /// subclass, not through a NotificationBase reference.
        /// </summary>
        public virtual new void Close()
        {
            this.timer.Stop();
            this.timer.Dispose();

            base.Close();
        }

        public void Elapsed(object sender, ElapsedEventArgs e)
        {
            this.Close();
        }

        #region 属性更新事件
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The local copy keeps a handler removed on another thread from turning null between
            // the check and the call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
