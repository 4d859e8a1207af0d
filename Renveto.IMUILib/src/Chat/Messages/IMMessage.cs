using Prism.Mvvm;
using WChatSDKLib.IM.Msg;

namespace Renveto.IMUILib.Chat.Messages
{
    /// <summary>
    /// 界面上的一条消息
    /// </summary>
    public class IMMessage : BindableBase
    {
        public IMMessage(ImMessage message)
        {
            Message = message;
            _sendSuccess = !message.IsNeedReSend;
        }

        public ImMessage Message { get; }

        // 点击后是否有动作(图片、卡片、视频)
        public bool Clickable { get; set; }

        // 是否显示时间
        public bool ShowTime { get; set; }

        public string Text
        {
            get { return Message.DisplayDesc(); }
        }

        public string ImageUrl
        {
            get { return (Message as ImImageMsg)?.Url; }
        }

        private bool _sendSuccess;
        public bool SendSuccess
        {
            get { return _sendSuccess; }
            set { SetProperty(ref _sendSuccess, value); }
        }
    }
}
