namespace Renveto.ZPVIP.Notification.Models
{
    /// <summary>
    /// 访客通知
    /// </summary>
    public class NotifyVisitorsModel : NotifyMessageModel
    {
        /// <summary>
        /// 访客数量
        /// </summary>
        public int NotifyNum { get; set; }
    }
}
