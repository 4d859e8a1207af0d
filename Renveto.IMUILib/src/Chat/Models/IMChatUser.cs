using System.Collections.ObjectModel;
using Prism.Mvvm;
using Renveto.IMUILib.Chat.Messages;
using WChatCPPWarpLib.Bean;
using WChatSDKLib.IM;

namespace Renveto.IMUILib.Chat.Models
{
    /// <summary>
    /// 当前聊天对象和界面上的消息列表
    /// </summary>
    public class IMChatUser : BindableBase
    {
        private ObservableCollection<IMMessage> _messageList;
        public ObservableCollection<IMMessage> MessageList
        {
            get { return _messageList; }
            set { SetProperty(ref _messageList, value); }
        }

        public ImTalk Talk { get; set; }

        public ImUser User { get; set; }

        public string userName { get; set; }

        // 头像
        public string Header { get; set; }

        public int UnreadMsgCount { get; set; }

        /// <summary>
        /// 最近一次显示时间的消息时间(毫秒)
        /// </summary>
        public long LastShowTime { get; set; }
    }
}
