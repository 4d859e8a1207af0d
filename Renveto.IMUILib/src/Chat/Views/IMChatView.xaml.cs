namespace Renveto.IMUILib.Chat.Views {
    
    
    /// <summary>
    /// IMChatView
    /// </summary>
    public partial class IMChatView : System.Windows.Controls.UserControl {
        
        public IMChatView(Renveto.IMUILib.Chat.Interfaces.IChatManager chatManager) {
            InitializeComponent();
            this.DataContext = chatManager;
        }
    }
}
