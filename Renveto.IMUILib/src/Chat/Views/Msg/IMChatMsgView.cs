/*
 * Quick-reply settings window kept as one shared instance. Instance creates it on demand, and the
 * constructor hands this window's list box to the singleton view model. Front activates the window
 * and shows whatever list the view model holds. Both the close button and the Closed handler reset
 * the static field, so the next Instance call builds a fresh window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using Renveto.IMUILib.Chat.Data;
using Renveto.IMUILib.Chat.Data.FastReply;
using Renveto.IMUILib.Chat.Data.FastReply.Bean;
using Renveto.IMUILib.Chat.ViewModels.Msg;
using Renveto.ZPVIP.Protocol.ZLog;
using ZLog = Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.Utils;

namespace Renveto.IMUILib.Chat.Views.Msg
{
    /// <summary>
    /// IMChatMsgView.xaml 的交互逻辑
    /// </summary>
    public partial class IMChatMsgView : Window
    {
        /// <summary>
        /// Holds the open window, and is null when none exists.
        /// </summary>
        private static IMChatMsgView chatMsgView;

        public IMChatMsgView()
        {
            this.InitializeComponent();
            this.DataContext = IMChatMsgVewModel.instance();
            // Each newly built window replaces the list box reference held by the view model.
            IMChatMsgVewModel.instance().MsgListBox = MsgListBox;
            WindowUtils.DragMoveEnable(TitleBar);
        }


        public static IMChatMsgView Instance()
        {
            if (chatMsgView == null)
            {
                chatMsgView = new IMChatMsgView();
            }
            return chatMsgView;
        }


        public void Front()
        {
            this.Activate();
            // ItemsSource is reset on every Front call, so the window shows the view model's List
            // as it is at that moment.
            MsgListBox.ItemsSource = IMChatMsgVewModel.instance().List;
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            ZLog.Log.Trace("fast_reply_setting_close_click");
            if (chatMsgView != null)
            {
                // This resolves to the parameterless Window.Close, not back to this handler,
                // because the handler takes event arguments.
                chatMsgView.Close();
                chatMsgView = null;
            }
        }

        private void MsgWindow_Closed(object sender, EventArgs e)
        {
            chatMsgView = null;
        }

        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Same wheel forwarding as in the input view: the list's wheel event is handed on to
            // its parent.
            if (!e.Handled)
            {
                e.Handled = true;
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = UIElement.MouseWheelEvent;
                eventArg.Source = sender;
                var parent = ((System.Windows.Controls.Control)sender).Parent as UIElement;
                parent.RaiseEvent(eventArg);
            }
        }
    }
}
