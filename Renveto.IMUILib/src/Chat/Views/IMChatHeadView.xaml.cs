using System.Windows.Controls;
using Renveto.IMUILib.Chat.Interfaces;

namespace Renveto.IMUILib.Chat.Views
{
    /// <summary>
    /// 聊天头部：对方的名字、简介和简历按钮
    /// </summary>
    public partial class IMChatHeadView : UserControl
    {
        public IMChatHeadView(IChatHeadManager headManager)
        {
            InitializeComponent();
            this.DataContext = headManager;
        }
    }
}
