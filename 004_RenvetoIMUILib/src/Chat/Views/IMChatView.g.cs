namespace Renveto.IMUILib.Chat.Views {
    
    
    /// <summary>
    /// IMChatView
    /// </summary>
    public partial class IMChatView : System.Windows.Controls.UserControl {
        
        public IMChatView() {
            InitializeComponent();
        }
    }
}
