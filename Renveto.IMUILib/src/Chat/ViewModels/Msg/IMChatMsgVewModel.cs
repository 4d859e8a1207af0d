using System.Collections.ObjectModel;
using System.Windows.Controls;
using Renveto.IMUILib.Chat.Models;

namespace Renveto.IMUILib.Chat.ViewModels.Msg
{
    /// <summary>
    /// 快捷回复管理窗口的数据，所有输入框共用一份
    /// </summary>
    public class IMChatMsgVewModel
    {
        private static IMChatMsgVewModel _instance;

        public static IMChatMsgVewModel instance()
        {
            if (_instance == null)
            {
                _instance = new IMChatMsgVewModel();
            }
            return _instance;
        }

        public ListBox MsgListBox { get; set; }

        public ObservableCollection<QuickMsgModel> List { get; set; } = new ObservableCollection<QuickMsgModel>();
    }
}
