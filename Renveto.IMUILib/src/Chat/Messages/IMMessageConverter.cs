using System.Collections.Generic;
using Renveto.IMUILib.Chat.Models;
using Renveto.IMUILib.ImSdk.Msgs;
using Renveto.IMUILib.ImSdk.Msgs.SysMsg;
using WChatSDKLib.IM.Msg;

namespace Renveto.IMUILib.Chat.Messages
{
    /// <summary>
    /// 把SDK消息转成界面消息
    /// </summary>
    public static class IMMessageConverter
    {
        // 两条消息间隔超过5分钟时显示时间
        const long ShowTimeGap = 5 * 60 * 1000;

        /// <summary>
        /// 系统消息不在聊天中显示，返回null
        /// </summary>
        public static IMMessage Converter(IMChatUser chatUser, ImMessage msg)
        {
            IMMessage message;
            if (msg == null || msg is ImZpSysMsg)
            {
                return null;
            }
            else if (msg is ImTipMsg tipMsg)
            {
                message = new IMTipMessage(msg, tipMsg.RichTextInfo, tipMsg.text);
            }
            else if (msg is ImCustomTipMsg customTipMsg)
            {
                message = new IMTipMessage(msg, customTipMsg.RichTextInfo, customTipMsg.text);
            }
            else
            {
                message = new IMMessage(msg);
                message.Clickable = msg is ImImageMsg || msg is ImUniversalCard || msg is ImVideoMsg || msg is ImCardMsg;
            }

            if (System.Math.Abs(msg.UpdateTime - chatUser.LastShowTime) > ShowTimeGap)
            {
                message.ShowTime = true;
                chatUser.LastShowTime = msg.UpdateTime;
            }
            return message;
        }

        public static List<IMMessage> Converter(IMChatUser chatUser, List<ImMessage> msgs)
        {
            List<IMMessage> messages = new List<IMMessage>();
            foreach (var msg in msgs)
            {
                IMMessage message = Converter(chatUser, msg);
                if (message != null)
                {
                    messages.Add(message);
                }
            }
            return messages;
        }

        public static IMMessage FindUIMessage(List<IMMessage> messages, ImMessage msg)
        {
            return messages.Find(m => m.Message.Equals(msg));
        }
    }
}
