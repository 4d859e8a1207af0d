namespace Renveto.ZPVIP.Notification.Models
{
    /// <summary>
    /// 聊天消息通知
    /// </summary>
    public class NotifyMessageModel : NotifyMessageBase
    {
        public string Title { get; set; }

        public string Content { get; set; }
    }
}
