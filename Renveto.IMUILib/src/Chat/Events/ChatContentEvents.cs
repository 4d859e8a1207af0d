using System.Windows;
using Prism.Events;

namespace Renveto.IMUILib.Chat.Events
{
    /// <summary>
    /// 点击提示消息中的链接，参数为IMTipMessage
    /// </summary>
    public class IMTipHyperlinkEvent : PubSubEvent<object>
    {
    }

    /// <summary>
    /// 聊天内容区域大小变化
    /// </summary>
    public class IMChatSizeChangedEvent : PubSubEvent<Size>
    {
    }
}
