using System;
using WChatSDKLib.IM.Msg;

namespace Renveto.IMUILib.Utils
{
    /// <summary>
    /// 未读消息提醒: MsgNotifyHelper passes the last message of the newest unread chat, or null when
    /// nothing is unread; the program's notifications listen to UnReadMessageNotified.
    /// </summary>
    public static class NotifyUtil
    {
        public static event Action<ImMessage> UnReadMessageNotified;

        public static void NotifyUnReadMessage(ImMessage msg)
        {
            UnReadMessageNotified?.Invoke(msg);
        }
    }
}
