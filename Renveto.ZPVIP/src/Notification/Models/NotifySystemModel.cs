namespace Renveto.ZPVIP.Notification.Models
{
    /// <summary>
    /// 系统消息通知
    /// </summary>
    public class NotifySystemModel : NotifyMessageModel
    {
    }
}
