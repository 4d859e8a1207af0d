using WChatSDKLib.IM.Msg;
using WChatSDKLib.IM.UserInfoData;
using Renveto.ZPVIP.Notification.Message;
using Renveto.ZPVIP.Notification.Models;

namespace Renveto.ZPVIP.Notification.Convertor
{
    /// <summary>
    /// 聊天消息转通知：标题是对方名字，点击打开与对方的会话
    /// </summary>
    public class ImMessageConvertor : INotifyConvertor<ImMessage>
    {
        private readonly UserData _user;

        public ImMessageConvertor(UserData user)
        {
            _user = user;
        }

        public NotifyMessageBase Convert(ImMessage obj)
        {
            return new NotifyMessageModel
            {
                Type = NotifyType.IM,
                Id = obj.MsgId.ToString(),
                Title = _user.userName,
                Content = obj.DisplayDesc(),
                RouterURI = $"zpvip://native/main/im?data={_user.cUid}"
            };
        }
    }
}
