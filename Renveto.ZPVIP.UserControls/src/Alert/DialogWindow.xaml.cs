/*
 * A message dialog shaped like the standard MessageBox: each constructor fills the message and
 * optional caption, then picks which of the OK, Cancel, Yes and No buttons are shown. A click on a
 * visible button stores the matching MessageBoxResult in Result and closes the window, so a caller
 * reads Result after the window has closed. If the window closes without one of these clicks,
 * Result keeps its default, MessageBoxResult.None.
 */
using System.Windows;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.UserControls.Alert
{
    /// <summary>
    /// DialogWindow.xaml 的交互逻辑
    /// </summary>
    internal partial class DialogWindow : BaseResizeWindow
    {
        /// <summary>
        /// Caption and the other text properties read and write named XAML elements directly, so
        /// they only work after InitializeComponent has run.
        /// </summary>
        internal string Caption
        {
            get { return Title.Text; }
            set { Title.Text = value; }
        }

        internal string Message
        {
            get { return TextBlock_Message.Text; }
            set { TextBlock_Message.Text = value; }
        }

        internal string OkButtonText
        {
            // Button labels are read back through ToString, so content set in XAML as a non-string
            // comes back as its string form.
            get { return Button_OK.Content.ToString(); }
            set { Button_OK.Content = value; }
        }

        internal string CancelButtonText
        {
            get { return Button_Cancel.Content.ToString(); }
            set { Button_Cancel.Content = value; }
        }

        internal string YesButtonText
        {
            get { return Button_Yes.Content.ToString(); }
            set { Button_Yes.Content = value; }
        }

        internal string NoButtonText
        {
            get { return Button_No.Content.ToString(); }
            set { Button_No.Content = value; }
        }

        public MessageBoxResult Result { get; set; }

        /// <summary>
        /// Makes the Header element drag the window and hides the header's Top, Minimize and
        /// Maximize buttons. Hidden, unlike Collapsed, keeps their layout space.
        /// </summary>
        private void InitHeader()
        {
            WindowUtils.DragMoveEnable(Header);
            WindowButtonControl.TopButton.Visibility = Visibility.Hidden;
            WindowButtonControl.MinimizeButton.Visibility = Visibility.Hidden;
            WindowButtonControl.MaximizeButton.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Without a caption argument, the title keeps whatever text the XAML gives it. Only the OK
        /// button is shown.
        /// </summary>
        internal DialogWindow(string message)
        {
            InitializeComponent();
            InitHeader();
            Message = message;
            DisplayButtons(MessageBoxButton.OK);
        }

        internal DialogWindow(string message, string caption)
        {
            InitializeComponent();
            InitHeader();
            Message = message;
            Caption = caption;
            DisplayButtons(MessageBoxButton.OK);
        }

        internal DialogWindow(string message, string caption, MessageBoxButton button)
        {
            InitializeComponent();
            InitHeader();
            Message = message;
            Caption = caption;
            DisplayButtons(button);
        }

        /// <summary>
        /// Every branch sets all four buttons, so the result does not depend on the XAML's initial
        /// visibility. The focused button is the one keyboard input reaches first. Hidden buttons
        /// keep their space, so the visible ones do not shift. Any value not listed, including OK,
        /// falls to the single OK button.
        /// </summary>
        private void DisplayButtons(MessageBoxButton button)
        {
            switch (button)
            {
                case MessageBoxButton.OKCancel:
                    Button_OK.Visibility = Visibility.Visible;
                    Button_OK.Focus();
                    Button_Cancel.Visibility = Visibility.Visible;
                    Button_Yes.Visibility = Visibility.Hidden;
                    Button_No.Visibility = Visibility.Hidden;
                    break;

                case MessageBoxButton.YesNo:
                    Button_Yes.Visibility = Visibility.Visible;
                    Button_Yes.Focus();
                    Button_No.Visibility = Visibility.Visible;
                    Button_OK.Visibility = Visibility.Hidden;
                    Button_Cancel.Visibility = Visibility.Hidden;
                    break;

                case MessageBoxButton.YesNoCancel:
                    Button_Yes.Visibility = Visibility.Visible;
                    Button_Yes.Focus();
                    Button_No.Visibility = Visibility.Visible;
                    Button_Cancel.Visibility = Visibility.Visible;
                    Button_OK.Visibility = Visibility.Hidden;
                    break;

                case MessageBoxButton.OK:
                default:
                    Button_OK.Visibility = Visibility.Visible;
                    Button_OK.Focus();
                    Button_Yes.Visibility = Visibility.Hidden;
                    Button_No.Visibility = Visibility.Hidden;
                    Button_Cancel.Visibility = Visibility.Hidden;
                    break;
            }
        }

        /// <summary>
        /// Result is assigned before Close so it is already set when the caller resumes after the
        /// window closes.
        /// </summary>
        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.OK;
            Close();
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.Cancel;
            Close();
        }

        private void Button_Yes_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.Yes;
            Close();
        }

        private void Button_No_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.No;
            Close();
        }
    }
}
