using Renveto.IMUILib.SystemMsg.Models;
using Renveto.ZPVIP.Notification.Message;
using Renveto.ZPVIP.Notification.Models;

namespace Renveto.ZPVIP.Notification.Convertor
{
    /// <summary>
    /// 系统消息转通知：标题、描述和跳转取通知字段（n*）
    /// </summary>
    public class SystemMessageConvertor : INotifyConvertor<SystemMessage>
    {
        public NotifyMessageBase Convert(SystemMessage obj)
        {
            return new NotifySystemModel
            {
                Type = NotifyType.SYSTEM_MSG,
                Id = obj.Id,
                Biz = obj.Biz,
                RouterURI = obj.NRouter,
                Title = obj.NTitle,
                Content = obj.NDesc
            };
        }
    }
}
