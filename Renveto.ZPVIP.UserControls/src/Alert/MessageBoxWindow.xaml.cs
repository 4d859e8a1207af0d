/*
 * A custom message box with one or two buttons that reports the clicked button to a callback by
 * index, 0 for the left and 1 for the right, and then closes. The static Show does nothing for a
 * null or empty message and otherwise builds and shows the window modally through
 * Utils.InvokeOnUIThread. Both constructors also return early and hide the window when the message
 * is empty. The header close button shuts the window without calling the callback.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.UserControls.Alert
{
    /// <summary>
    /// MessageBoxWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MessageBoxWindow : Window
    {
        /// <summary>
        /// Assigned with = in the constructors, so it holds only the callback passed in.
        /// </summary>
        public event ButtonClickEventHandler btnClick;

		/// <summary>
		/// ShowDialog blocks inside the delegate until the window closes.
		/// </summary>
		public static void Show(string title, string msg, string buttonText, ButtonClickEventHandler click)
		{
			if (string.IsNullOrEmpty(msg))
			{
				return;
			}
			Utils.Utils.InvokeOnUIThread(delegate
			{
				new MessageBoxWindow(title, msg, buttonText, click).ShowDialog();
			});
		}

		/// <summary>
		/// Single-button layout: the left button is hidden, and the right button gets side margins
		/// of 175 while its top and bottom margins are kept. An empty title hides the whole Header.
		/// </summary>
		public MessageBoxWindow(string headerTitle, string msg, string buttonTitle, ButtonClickEventHandler click)
        {
            InitializeComponent();
            WindowUtils.DragMoveEnable(Header);
            if (string.IsNullOrEmpty(msg))
            {
                Hide();
                return;
            }
            _message.Text = msg;
            _rightButton.Content = string.IsNullOrEmpty(buttonTitle) ? "确定" : buttonTitle;
            if (string.IsNullOrEmpty(headerTitle))
            {
                Header.Visibility = Visibility.Hidden;
                _headerTitle.Visibility = Visibility.Hidden;
                HeaderLine.Visibility = Visibility.Hidden;
            }
            else
            {
                _headerTitle.Text = headerTitle;
            }
            _leftButton.Visibility = Visibility.Hidden;
            _rightButton.Margin = new Thickness(175, _rightButton.Margin.Top, 175,
                _rightButton.Margin.Bottom);
            btnClick = click;
        }

        /// <summary>
        /// Unlike the single-button constructor, an empty title hides only the close button, title
        /// text and line, not Header itself.
        /// </summary>
        public MessageBoxWindow(string headerTitle, string msg, string leftButtonTitle, string rightButtonTitle, ButtonClickEventHandler click, string headerImgSource="")
        {
            InitializeComponent();
            WindowUtils.DragMoveEnable(Header);
            if (string.IsNullOrEmpty(msg))
            {
                Hide();
                return;
            }
            _message.Text = msg;
            _leftButton.Content = string.IsNullOrEmpty(leftButtonTitle) ? "取消" : leftButtonTitle;
            _rightButton.Content = string.IsNullOrEmpty(rightButtonTitle) ? "确定" : rightButtonTitle;
            if (string.IsNullOrEmpty(headerTitle))
            {
                CloseButton.Visibility = Visibility.Hidden;
                _headerTitle.Visibility = Visibility.Hidden;
                HeaderLine.Visibility = Visibility.Hidden;
            }
            else
            {
                _headerTitle.Text = headerTitle;
            }
            if (string.IsNullOrEmpty(headerImgSource))
            {
                HeaderImage.Visibility = Visibility.Hidden;
            }
            else
            {
                // new Uri(string) accepts only an absolute URI and throws UriFormatException on a
                // relative path.
                HeaderImage.Source = new BitmapImage(new Uri(headerImgSource));
            }
            btnClick = click;
        }

        private void _leftButton_Click(object sender, RoutedEventArgs e)
        {
            // With no callback, ?. skips the call and the window still closes.
            btnClick?.Invoke(sender, 0);
            Close();
        }

        private void _rightButton_Click(object sender, RoutedEventArgs e)
        {
            btnClick?.Invoke(sender, 1);
            Close();
        }

        private void close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
