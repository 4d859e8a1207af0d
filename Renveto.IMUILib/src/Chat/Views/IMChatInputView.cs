/*
 * Code-behind for the chat input box. The constructor uses the input manager as the view model,
 * shows its Message document in the rich text box, and subscribes to chat selection so that each
 * contact switch refreshes the tag label and moves the caret. Three popups hang off buttons. Emoji
 * images are inserted inline at the caret. Quick replies are fetched through a callback and sent
 * as text when one is picked. A picked tag is written both to the contact's remark and to the
 * server. Paste and Enter are intercepted to control what enters the document, and the remaining
 * handlers only swap icons and colours for hover and popup state.
 */
using Newtonsoft.Json;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using Renveto.IMUILib.Chat.Data;
using Renveto.IMUILib.Chat.Data.FastReply;
using Renveto.IMUILib.Chat.Data.FastReply.Bean;
using Renveto.IMUILib.Chat.Data.Tag;
using Renveto.IMUILib.Chat.Data.Tag.Task;
using Renveto.IMUILib.Chat.Interfaces;
using Renveto.IMUILib.Chat.Models;
using Renveto.IMUILib.Chat.ViewModels.Msg;
using Renveto.IMUILib.Chat.Views.Msg;
using Renveto.IMUILib.Events;
using Renveto.IMUILib.List.Models;
using Renveto.ZPVIP.Protocol.ZLog;
using ZLog = Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.Utils;
using WChatSDKLib.IM;
using Unity;
using CefSharp;
using CefSharp.Wpf;

namespace Renveto.IMUILib.Chat.Views
{
    /// <summary>
    /// IMChatInputView.xaml 的交互逻辑
    /// </summary>
    public partial class IMChatInputView : UserControl
    {

        #region 属性

        /// <summary>
        /// Filled by the Unity container through property injection after the object is built, so
        /// it is not yet set inside the constructor; the quick-reply and tag handlers rely on it.
        /// </summary>
        [Dependency]
        public IChatManager ChatManager { get; set; }

        private const string TAG = "IMChatInputView";

        /// <summary>
        /// Emoji keys mapped to image file names, replaced on every emoji click. Its enumeration
        /// order must match the order of images given to EmojiListBox, because a selection is
        /// mapped back to a key by index.
        /// </summary>
        Dictionary<string, string> defaultEmojiDict;

        /// <summary>
        /// Contact last delivered by SelectChatEvent. While it is null, a tag pick updates only the
        /// remark through ChatManager and skips the server call.
        /// </summary>
        ChatUserInfo currentUser;
        /// <summary>
        /// 第一次进入页面焦点输入框光标没有出现
        /// </summary>
        private bool IsFirstShow { get; set; }
        #endregion


        #region 方法
        public IMChatInputView(IEventAggregator ea, IChatInputManager inputManager)
        {
            InitializeComponent();
            // 输入框的内容即输入管理的Message，发送按钮绑定到它的命令
            var viewModel = (Chat.ViewModels.IMChatInputViewModel)inputManager;
            // Casting throws InvalidCastException if the injected manager is any other
            // implementation than IMChatInputViewModel.
            this.DataContext = viewModel;
            // The box edits the view model's own FlowDocument instance, so whatever is typed here
            // is what the view model sees in Message.
            textBox.Document = viewModel.Message;
            //注册选中联系人发生切换
            ea.GetEvent<SelectChatEvent>().Subscribe(CurrentChatUser);
            // Popup state drives the tag button's look: blue text with highlighted and up-arrow
            // icons while open, grey text with normal and down-arrow icons when closed.
            TagPopUp.Opened += TagPopUp_Opened;
            TagPopUp.Closed += TagPopUp_Closed;
            // Makes the first contact selection take the delayed focus path in FocusTextBox; later
            // selections focus at once.
            IsFirstShow = true;
        }

        private void EmojiBtn_Click(object sender, RoutedEventArgs e)
        {
            ZLog.Log.Trace("emoji_click");
            //加载表情列表
            if (defaultEmojiDict == null)
            {
                defaultEmojiDict = new Dictionary<string, string>();
            }
            defaultEmojiDict = EmojiDataSource.GetEmojiList("default");
            List<BitmapImage> bmpIconList = new List<BitmapImage>();
            foreach (var fileName in defaultEmojiDict.Values)
            {
                BitmapImage bmpIcon = new BitmapImage(new Uri("pack://application:,,,/Res/Emoji/" + fileName + "@2x.png"));
                bmpIconList.Add(bmpIcon);
            }
            // Images are added in dictionary value order, so list index i lines up with the i-th
            // key read back in EmojiListBox_SelectionChanged.
            EmojiListBox.ItemsSource = bmpIconList;
            EmojiPopUp.IsOpen = true;
            // Focus stays on the box while the popup is open, keeping the caret where the emoji
            // will later be inserted.
            textBox.Focus();
        }

        private void EmojiListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //通过选择的图片获得表情对应的文件名
            BitmapImage selectedBmp = EmojiListBox.SelectedItem as BitmapImage;
            // A null selected item, such as when the ItemsSource is replaced, inserts nothing.
            if (selectedBmp != null)
            {
                int index = EmojiListBox.SelectedIndex;
                // Maps the selected index to its key by position. For example, index 2 picks the
                // third key, which is the key of the third image, because both come from the same
                // dictionary enumeration.
                string key = defaultEmojiDict.Keys.ToArray()[index];
                EmojiPopUp.IsOpen = false;

                //向文本框插入表情
                Image image = new Image()
                {
                    Source = selectedBmp,
                    UseLayoutRounding = true
                };
                RenderOptions.SetBitmapScalingMode(image, BitmapScalingMode.HighQuality);
                image.Height = 24;
                image.Width = 24;
                // The key is kept in Tag. It is the only record on the inserted element of which
                // emoji it shows.
                image.Tag = key;

                // Passing the caret TextPointer to the constructor inserts the container at the
                // caret. Moving the caret to ElementEnd then puts further typing after the emoji
                // instead of before it.
                InlineUIContainer uiContainer = new InlineUIContainer(image, textBox.CaretPosition);
                // Bottom alignment sets the 24 by 24 image on the bottom of the line rather than
                // on the text baseline.
                uiContainer.BaselineAlignment = BaselineAlignment.Bottom;
                textBox.CaretPosition = uiContainer.ElementEnd;
                textBox.Focus();
            }
        }

        private void MsgBtn_Click(object sender, RoutedEventArgs e)
        {
            ZLog.Log.Trace("fast_reply_click");
            //先去拉取数据
            FastReplyDataSource.Instance().GetFastReply(delegate (List<ReplyGetData> datas)
            {
                ZLog.Log.Write(TAG + "获得快捷回复成功：");

                // 有数据之后造新的列表
                ObservableCollection<QuickMsgModel> list = new ObservableCollection<QuickMsgModel>();
                foreach (ReplyGetData data in datas)
                {
                    QuickMsgModel message = new QuickMsgModel();
                    // Entries built from fetched replies get Type 1 and carry the reply's content
                    // and id.
                    message.Type = 1;
                    message.Content = data.Content;
                    message.MessageId = data.MessageId;
                    list.Add(message);
                }

                //提示弹窗
                QuickMsgModel messageBox = new QuickMsgModel();
                // One extra Type 2 entry with empty content and id is always appended, so the
                // collection holds datas.Count + 1 items; for example, 3 replies give 4 entries.
                messageBox.Type = 2;
                messageBox.Content = "";
                messageBox.MessageId = "";
                list.Add(messageBox);

                // Stored on the shared view model, where IMChatMsgView.Front later picks it up as
                // its list source. MsgListBox below is instead bound straight to the raw
                // ReplyGetData list.
                IMChatMsgVewModel.instance().List = list;
                MsgPopUp.IsOpen = true;

                // With no replies, the prompt panel is shown and MsgListBox is emptied.
                if (datas.Count == 0)
                {
                    WpReplyPrompt.Visibility = Visibility.Visible;
                    MsgListBox.ItemsSource = datas;
                }
                else
                {
                    WpReplyPrompt.Visibility = Visibility.Collapsed;
                    MsgListBox.ItemsSource = datas;
                }

            },
                delegate (Exception exception)
                {
                    ZLog.Log.Write(TAG + "获得快捷回复失败：" + exception.Message);
                });
        }

        private void MsgListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ReplyGetData selectedItem = MsgListBox.SelectedItem as ReplyGetData;
            // A null selection, such as after the ItemsSource is replaced, returns before anything
            // is sent.
            if (selectedItem == null)
            {
                return;
            }
            ZLog.Log.Trace("fast_reply_click_item", selectedItem.Content);
            MsgPopUp.IsOpen = false;

            //发送文本
            ZLog.Log.Write(TAG + "发送的快捷回复数据为:" + selectedItem.Content + "---数据ID为:" + selectedItem.MessageId);
            // The content is sent as a plain text message at once, with no edit step in the input
            // box.
            ChatManager.SendTextMessage(selectedItem.Content);
        }

        private void TagListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null selection, for example after CurrentChatUser calls UnselectAll, returns
            // before any update.
            TagBean data = TagListBox.SelectedItem as TagBean;
            if (data == null)
            {
                return;
            }
            ZLog.Log.Trace("usermark_select_item", data.TagId);

            //设置备注信息
            ImRemark remark = data.BuildRemark();
            ChatManager.UpdateUserRemarkInfo(remark, delegate (bool isSuccess)
            {
            });
            if (currentUser != null)
            {
                //设置服务端的标记
                UserTagDataSource.Instance().SetUserTag(currentUser.id, int.Parse(data.TagId), delegate (UserTagBean datas)
                {
                    Trace.WriteLine(TAG + "设置标记成功：" + currentUser.id);
                    Trace.WriteLine(TAG + "int.Parse(data.TagId)：" + int.Parse(data.TagId));
                    this.TagContentTb.Text = data.TagData;
                },
                delegate (Exception exception)
                {
                    Trace.WriteLine(TAG + "设置标记成功失败：" + exception.Message);
                });
            }
            // Closed whether or not a contact is selected, without waiting for either callback.
            TagPopUp.IsOpen = false;
        }

        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Stops the list box from swallowing wheel scrolling. The event is marked handled, and
            // a new MouseWheel event with the same device, timestamp and delta is raised on the
            // list box's logical parent, so an outer scroll container scrolls instead.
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

        /// <summary>
        /// This handles the Paste command before the box does. When the clipboard holds text alongside an
        /// image, or text alone, the clipboard is replaced by that text and pasted, so images are
        /// never pasted into the box. Setting Handled stops the default paste.
        /// </summary>
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Text is read only in the Unicode format, so text held only in other formats
                // counts as empty in the checks below.
                string text = Clipboard.GetText(TextDataFormat.UnicodeText);
                BitmapSource img = Clipboard.GetImage();
                IDataObject obj = Clipboard.GetDataObject();

                // When text is present, the clipboard is reset to that bare string, which drops
                // the image and any formatted variants. textBox.Paste then inserts only plain
                // text.
                if (img != null && !String.IsNullOrEmpty(text))
                {
                    Clipboard.Clear();
                    Clipboard.SetDataObject(text);
                    textBox.Paste();

                }
                else if (img == null && !String.IsNullOrEmpty(text))
                {
                    Clipboard.Clear();
                    Clipboard.SetDataObject(text);
                    textBox.Paste();
                }
                else if (img != null && String.IsNullOrEmpty(text))
                {
                    Clipboard.Clear();
                    Clipboard.SetDataObject(text);
                    textBox.Paste();
                }

                // If the clipboard holds neither text nor an image, no branch runs and nothing is
                // pasted, yet the command is still marked handled.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                ;
                // Clipboard数据的操作有问题，需要捕捉异常，
                // 涉及Clipboard操作抛异常的操作, 基本上都能重现
                // 包括使用微信，qq截图， Windows的自带截图工具（截图会串行往Clipboard各写多次数据，各个程序并发读写的问题）
            }
        }

        private void BtnMsgSet_Click(object sender, RoutedEventArgs e)
        {
            ZLog.Log.Trace("fast_reply_click_set");
            // The popup is closed before the shared settings window is shown centred on screen.
            // Front then activates the window and binds it to the list stored by the last
            // quick-reply fetch.
            MsgPopUp.IsOpen = false;
            IMChatMsgView msgView = IMChatMsgView.Instance();
            msgView.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            msgView.Show();
            msgView.Front();
        }

        private void TagBtn_Click(object sender, RoutedEventArgs e)
        {
            ZLog.Log.Trace("usermark_select");
            // The popup opens before its list is filled, and the list is rebuilt from
            // TagBean.GetTagList on every open.
            TagPopUp.IsOpen = true;
            List<TagBean> list = TagBean.GetTagList();
            TagListBox.ItemsSource = list;
        }
        #endregion
        /// <summary>
        /// 当前用户是否发送变化
        /// </summary>
        /// <param name="user"></param>
        public void CurrentChatUser(ChatUserInfo user)
        {
            // Clearing the tag selection on each contact switch lets the same tag be picked again
            // for the new contact and still raise SelectionChanged.
            this.currentUser = user;
            TagListBox.UnselectAll();
            // The ?. guards a missing Contact, but user and tTalk must be non-null. The remark is
            // parsed again for each use, so a found tag costs four parses here.
            if (user.tTalk.Contact?.Remark != null && TagBean.ParserFromRemark(user.tTalk.Contact.Remark) != null)
            {
                ZLog.Log.Write("聊天的用户TagId是：" + TagBean.ParserFromRemark(user.tTalk.Contact.Remark).TagId + "  数据：" + TagBean.ParserFromRemark(user.tTalk.Contact.Remark).TagData);
                this.TagContentTb.Text = TagBean.ParserFromRemark(user.tTalk.Contact.Remark).TagData;
            }
            else
            {
                // Placeholder shown when the contact has no remark or its remark holds no tag.
                this.TagContentTb.Text = "选择标记";
            }

            // IsFirstShow is cleared only after FocusTextBox's delay, so a second selection within
            // those 500 ms also takes the delayed path.
            if (IsFirstShow)
            {
                //第一次进入页面延迟加载，光标直接显示
                FocusTextBox();
            }
            else
            {
                textBox.Focus();
            }
            // The caret move runs right away even on the delayed path. Any exception from it is
            // swallowed, leaving the caret where it was.
            try
            {
                //将光标始终放在最后面
                textBox.CaretPosition = textBox.Document.ContentEnd;
            }
            catch (Exception)
            {
                ;
            }
        }


        /// <summary>
        /// 第一次进入页面延迟加载，光标直接显示
        /// </summary>
        private async void FocusTextBox()
        {
            // Being async void, the method returns to CurrentChatUser at the await. Focus is
            // applied 500 ms later on the UI thread, because the await resumes on the captured
            // dispatcher context.
            await Task.Delay(500);
            textBox.Focus();
            IsFirstShow = false;
        }


        #region 样式

        /// <summary>
        /// 标记关闭隐藏的时候样式改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TagPopUp_Closed(object sender, EventArgs e)
        {
            // The grey RGB 102,102,102 and the down arrow restore the closed look;
            // Tag_StackPanel_MouseLeave applies the same icon and grey but leaves the arrow alone.
            TagLeftImg.Source = new BitmapImage(new Uri("pack://application:,,,/Renveto.IMUILib;component/Res/Imgs/im_tag_btn.png", UriKind.Absolute));
            TagContentTb.Foreground = new SolidColorBrush(Color.FromRgb(102, 102, 102));
            TagRightImg.Source = new BitmapImage(new Uri("pack://application:,,,/Renveto.IMUILib;component/Res/Imgs/im_tag_arrows_down.png", UriKind.Absolute));
        }
        /// <summary>
        /// 标记弹出显示的时候，样式改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TagPopUp_Opened(object sender, EventArgs e)
        {
            // Blue RGB 0,119,255 with the up arrow marks the open state. Tag_StackPanel_MouseEnter
            // uses the same icon and blue but does not touch the arrow.
            TagLeftImg.Source = new BitmapImage(new Uri("pack://application:,,,/Renveto.IMUILib;component/Res/Imgs/im_tag_btn_highlighted.png", UriKind.Absolute));
            TagContentTb.Foreground = new SolidColorBrush(Color.FromRgb(0, 119, 255));
            TagRightImg.Source = new BitmapImage(new Uri("pack://application:,,,/Renveto.IMUILib;component/Res/Imgs/im_tag_arrows_top.png", UriKind.Absolute));
        }

        private void EmojiPopUp_Opened(object sender, EventArgs e)
        {
            // The emoji button is highlighted while its popup is open and on hover. Closed and
            // MouseLeave both restore the normal icon.
            emojiBtnBg.Source = new BitmapImage(new Uri("pack://application:,,,/Renveto.IMUILib;component/Res/Imgs/emoji_btn_highlighted.png", UriKind.Absolute));
        }

        private void EmojiPopUp_Closed(object sender, EventArgs e)
        {
            emojiBtnBg.Source = new BitmapImage(new Uri("pack://application:,,,/Renveto.IMUILib;component/Res/Imgs/emoji_btn.png", UriKind.Absolute));
        }

        private void emojiBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            emojiBtnBg.Source = new BitmapImage(new Uri("pack://application:,,,/Renveto.IMUILib;component/Res/Imgs/emoji_btn_highlighted.png", UriKind.Absolute));
        }

        private void emojiBtn_MouseLeave(object sender, MouseEventArgs e)
        {
            emojiBtnBg.Source = new BitmapImage(new Uri("pack://application:,,,/Renveto.IMUILib;component/Res/Imgs/emoji_btn.png", UriKind.Absolute));
        }

        private void MsgPopUp_Opened(object sender, EventArgs e)
        {
            // Same highlight scheme as the emoji button, applied to the quick-reply button icon.
            msgBtnBg.Source = new BitmapImage(new Uri("pack://application:,,,/Renveto.IMUILib;component/Res/Imgs/msg_icon_highlighted.png", UriKind.Absolute));
        }

        private void MsgPopUp_Closed(object sender, EventArgs e)
        {
            msgBtnBg.Source = new BitmapImage(new Uri("pack://application:,,,/Renveto.IMUILib;component/Res/Imgs/msg_icon.png", UriKind.Absolute));
        }

        private void msgBtn_MouseEnter(object sender, MouseEventArgs e)
        {
            msgBtnBg.Source = new BitmapImage(new Uri("pack://application:,,,/Renveto.IMUILib;component/Res/Imgs/msg_icon_highlighted.png", UriKind.Absolute));
        }

        private void msgBtn_MouseLeave(object sender, MouseEventArgs e)
        {
            msgBtnBg.Source = new BitmapImage(new Uri("pack://application:,,,/Renveto.IMUILib;component/Res/Imgs/msg_icon.png", UriKind.Absolute));
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Writes every key that reaches this handler to the console.
            Console.WriteLine(e.Key);
            if (e.Key == Key.Enter)
            {
                //ctrl+enter等效enter
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                {
                    // With Control held, a paragraph break is inserted at the caret and the event
                    // is left unhandled, so the Enter key keeps travelling to other handlers.
                    textBox.CaretPosition = textBox.CaretPosition.InsertParagraphBreak();
                }
                else if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                {
                    //按下shift加enter插入一个换行,阻止回车事件
                    textBox.CaretPosition = textBox.CaretPosition.InsertParagraphBreak();
                    // Marking Shift+Enter handled keeps anything else from acting on it. Plain
                    // Enter is not acted on in this method.
                    e.Handled = true;
                    return;
                }
            }
        }
        private void Tag_StackPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover look of the tag button, matching the popup's open and closed colours without
            // changing the arrow icon.
            TagLeftImg.Source = new BitmapImage(new Uri("pack://application:,,,/Renveto.IMUILib;component/Res/Imgs/im_tag_btn_highlighted.png", UriKind.Absolute));
            TagContentTb.Foreground = new SolidColorBrush(Color.FromRgb(0, 119, 255));
        }
        private void Tag_StackPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            TagLeftImg.Source = new BitmapImage(new Uri("pack://application:,,,/Renveto.IMUILib;component/Res/Imgs/im_tag_btn.png", UriKind.Absolute));
            TagContentTb.Foreground = new SolidColorBrush(Color.FromRgb(102, 102, 102));
        }

        #endregion


    }


}
