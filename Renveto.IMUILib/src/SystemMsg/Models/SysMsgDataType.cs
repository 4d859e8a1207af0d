namespace Renveto.IMUILib.SystemMsg.Models
{
    /// <summary>
    /// Kind of row shown in the system message list; the normal row and the status placeholders
    /// share one list.
    /// </summary>
    public enum SysMsgDataType
    {
        /// <summary>
        /// 正常的系统消息
        /// </summary>
        Normal = 0,

        /// <summary>
        /// 没有面试消息
        /// </summary>
        NoData = 1,

        /// <summary>
        /// 没有更多消息
        /// </summary>
        NoMore = 2,

        /// <summary>
        /// 过滤情况下没有数据
        /// </summary>
        NoFiltter = 3,

        /// <summary>
        /// 加载数据中数据
        /// </summary>
        Loading = 4,
    }
}
