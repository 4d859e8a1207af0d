using Prism.Events;
using Renveto.ZPVIP.Protocol;

namespace Renveto.IMUILib.Chat.Events
{
    /// <summary>
    /// 加载更多状态
    /// </summary>
    internal enum LoadMoreStatus
    {
        /// <summary>
        /// 开始加载更多
        /// </summary>
        LoadMoreStatus_Begin,

        /// <summary>
        /// 加载更多结束
        /// </summary>
        LoadMoreStatus_End

    }
}
