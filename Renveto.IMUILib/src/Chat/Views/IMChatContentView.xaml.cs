using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Prism.Events;
using Renveto.IMUILib.Chat.Events;
using Renveto.IMUILib.Chat.Interfaces;
using Renveto.IMUILib.Events;

namespace Renveto.IMUILib.Chat.Views
{
    /// <summary>
    /// 聊天消息列表；Tag为聊天管理(加载更多、重发)
    /// </summary>
    public partial class IMChatContentView : UserControl
    {
        private readonly IEventAggregator _ea;
        private readonly IChatContentViewManager _manager;

        /// <summary>
        /// 加载更多开始时，距底部的距离，结束后恢复，保持当前看到的消息不动
        /// </summary>
        private double _distanceToBottom;

        public IMChatContentView(IChatContentViewManager manager, IChatManager chatManager, IEventAggregator ea)
        {
            InitializeComponent();
            _ea = ea;
            _manager = manager;
            this.DataContext = manager;
            this.Tag = chatManager;

            // 不在底部时显示新消息提醒，在底部时跟随到最新消息
            manager.CheckReceiveMessageHandle(() =>
            {
                if (IsAtBottom())
                {
                    Dispatcher.BeginInvoke(new System.Action(MessageScroll.ScrollToEnd), System.Windows.Threading.DispatcherPriority.Background);
                    return false;
                }
                return true;
            });
            manager.ScrollToBottom(MessageScroll.ScrollToEnd);
            manager.ScrollToTop(MessageScroll.ScrollToTop);
            manager.ScrollItemFromIndex(ScrollToItem);

            ea.GetEvent<IMChatScrollToEnd>().Subscribe(() =>
            {
                _distanceToBottom = 0;
                MessageScroll.ScrollToEnd();
            });
            ea.GetEvent<IMChatScrollLoadMore>().Subscribe(status =>
            {
                if (status == LoadMoreStatus.LoadMoreStatus_Begin)
                {
                    _distanceToBottom = MessageScroll.ExtentHeight - MessageScroll.VerticalOffset;
                }
                else
                {
                    MessageScroll.UpdateLayout();
                    MessageScroll.ScrollToVerticalOffset(MessageScroll.ExtentHeight - _distanceToBottom);
                }
            });
            SizeChanged += (sender, e) => ea.GetEvent<IMChatSizeChangedEvent>().Publish(e.NewSize);
        }

        private bool IsAtBottom()
        {
            return MessageScroll.VerticalOffset >= MessageScroll.ScrollableHeight - 1;
        }

        /// <summary>
        /// 滚动到倒数第index条消息(第一条未读)
        /// </summary>
        private void ScrollToItem(int index)
        {
            int position = MessageItems.Items.Count - index;
            var item = MessageItems.ItemContainerGenerator.ContainerFromIndex(position < 0 ? 0 : position) as FrameworkElement;
            item?.BringIntoView();
            _manager.HideUnReadMessageTip();
        }

        private void MessageScroll_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (IsAtBottom())
            {
                _manager.HideReceiveMessageTip();
            }
            // 用户滚动到顶部时加载更早的消息(内容变化引起的滚动不算)
            if (e.VerticalChange < 0 && e.ExtentHeightChange == 0 && MessageScroll.VerticalOffset == 0)
            {
                _manager.HideUnReadMessageTip();
                ((System.Windows.Input.ICommand)(Tag as ViewModels.IMChatViewModel)?.LoadMoreDataCommand)?.Execute(null);
            }
        }

        private void TipLink_Click(object sender, RoutedEventArgs e)
        {
            _ea.GetEvent<IMTipHyperlinkEvent>().Publish(((Hyperlink)sender).DataContext);
        }
    }
}
