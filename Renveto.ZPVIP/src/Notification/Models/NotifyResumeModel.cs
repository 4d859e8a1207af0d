namespace Renveto.ZPVIP.Notification.Models
{
    /// <summary>
    /// 简历通知
    /// </summary>
    public class NotifyResumeModel : NotifyMessageModel
    {
    }
}
