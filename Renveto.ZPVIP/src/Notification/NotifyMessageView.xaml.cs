using ToastNotifications.Core;

namespace Renveto.ZPVIP.Notification
{
    /// <summary>
    /// 消息通知视图
    /// </summary>
    public partial class NotifyMessageView : NotificationDisplayPart
    {
        public NotifyMessageView(NotifyMessageViewModel notification)
        {
            InitializeComponent();
            DataContext = notification;
        }
    }
}
