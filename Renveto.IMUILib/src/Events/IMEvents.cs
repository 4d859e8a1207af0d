using Prism.Events;
using Renveto.IMUILib.Chat.Events;
using Renveto.IMUILib.List.Models;

namespace Renveto.IMUILib.Events
{
    /// <summary>
    /// 展开或收起简历面板
    /// </summary>
    public class ExpandResumeEvent : PubSubEvent<bool>
    {
    }

    /// <summary>
    /// 通知或路由要打开的聊天，参数为对方用户ID
    /// </summary>
    public class NotificationOpenChatEvent : PubSubEvent<string>
    {
    }

    /// <summary>
    /// 选中的聊天对象发生变化
    /// </summary>
    public class SelectChatEvent : PubSubEvent<ChatUserInfo>
    {
    }

    /// <summary>
    /// 主窗口被激活
    /// </summary>
    public class ChatActivatedEvent : PubSubEvent
    {
    }

    /// <summary>
    /// 切换到聊天tab
    /// </summary>
    public class ChatTabActivateEvent : PubSubEvent
    {
    }

    /// <summary>
    /// 聊天列表滚动到底部
    /// </summary>
    public class IMChatScrollToEnd : PubSubEvent
    {
    }

    /// <summary>
    /// 加载更多的开始与结束
    /// </summary>
    internal class IMChatScrollLoadMore : PubSubEvent<LoadMoreStatus>
    {
    }

    /// <summary>
    /// 音视频通话结束后插入通话消息
    /// </summary>
    public class VideoEndPubEvent : PubSubEvent<VideoPubParams>
    {
    }

    public class VideoPubParams
    {
        public string Content { get; set; }
        public string Cuid { get; set; }
        public int Source { get; set; }
        public bool SendBySelf { get; set; }
    }
}
