namespace Renveto.IMUILib.Chat.Interfaces
{
    /// <summary>
    /// 收到消息时的回调
    /// </summary>
    /// <returns>true 滚动列表，false不滚动列表</returns>
    public delegate bool ReceiveMessageDelegate();

    /// <summary>
    ///当显示到底部时回调
    /// </summary>
    public delegate void ScrollToBottomDelegate();
    /// <summary>
    /// 当显示到指定Item时回调
    /// </summary>
    /// <param name="index"></param>
    public delegate void ScrollToItemDelegate(int index);

    /// <summary>
    /// 滚动到最上面的回调
    /// </summary>
    public delegate void ScrollToTopDelegate();

    /// <summary>
    /// 未读消息数量的回调
    /// </summary>
    public delegate void TopUnReadMsgCountDelegate(int count);

    /// <summary>
    /// 当前消息View管理
    /// </summary>
    public interface IChatContentViewManager
    {
        /***
      * 设置收到消息位置各种处理方法
      */
        void CheckReceiveMessageHandle(ReceiveMessageDelegate _delegate);

        /// <summary>
        ///滚动到底部
        /// </summary>
        void ScrollToBottom(ScrollToBottomDelegate _delegate);

        /// <summary>
        ///滚动到顶部
        /// </summary>
        void ScrollToTop(ScrollToTopDelegate _delegate);

        /// <summary>
        /// 滚动到列表某个位置
        /// </summary>
        /// <param name="_delegate"></param>
        void ScrollItemFromIndex(ScrollToItemDelegate _delegate);

        /// <summary>
        /// 消息列表没有滚动到最下面时，监听消息数量
        /// </summary>
        void SetTopMsgCount(TopUnReadMsgCountDelegate _delegate);

        /// <summary>
        /// 隐藏新消息提醒按钮
        /// </summary>
        void HideReceiveMessageTip();

        /// <summary>
        /// 隐藏未读数量按钮
        /// </summary>
        void HideUnReadMessageTip();


    }
}
