using Renveto.ZPVIP.Notification.Message;

namespace Renveto.ZPVIP.Notification.Models
{
    /// <summary>
    /// 通知基础信息
    /// </summary>
    public class NotifyMessageBase
    {
        /// <summary>
        /// 通知类型
        /// </summary>
        public NotifyType Type { get; set; }

        /// <summary>
        /// 消息ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 业务标识，用于埋点
        /// </summary>
        public string Biz { get; set; }

        /// <summary>
        /// 点击跳转地址
        /// </summary>
        public string RouterURI { get; set; }
    }
}
