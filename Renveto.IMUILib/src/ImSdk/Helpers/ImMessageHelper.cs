/*
 * Extension checks that sort IM messages, building up to a test of whether a conversation has real
 * traffic in both directions. A message counts as effective only when it is not a local fake
 * message and its show type is text or image. The conversation check looks for at least one
 * effective message sent by the local user and one received, and stops scanning once both are
 * found.
 */
namespace Renveto.IMUILib.ImSdk.Helpers
{
    using System.Collections.Generic;
    using static WChatCPPWarpLib.Define;
    using WChatSDKLib.IM.Msg;

    public static class ImMessageHelper
    {
        public static bool IsLocalMsg(this ImMessage msg)
        {
            if (msg == null)
            {
                return false;
            }

            return msg.SendStatus == SendStatus.MSG_FAKE_MSG;
        }

        public static bool IsAIHAutoMsg(this ImMessage msg)
        {
            // The type test also rejects null, so no separate null check is needed.
            if (!(msg is ImTextMsg))
            {
                return false;
            }

            return ((ImTextMsg)msg).AIHRAutoReply;
        }

        public static bool IsEffect(this ImMessage msg)
        {
            if (msg == null)
            {
                return false;
            }

            return !msg.IsLocalMsg() && (msg.ShowType == "text" || msg.ShowType == "image");
        }

        /// <summary>
        /// Null elements are skipped. For example, [own image, local fake text, other side's text]
        /// returns true, while a list with messages from only one side returns false.
        /// </summary>
        public static bool JudgeEffectiveChat(List<ImMessage> messages)
        {
            bool hasSendMessage = false;
            bool hasReceiveMsg = false;
            foreach (ImMessage m in messages)
            {
                if (m == null)
                {
                    continue;
                }

                if (m.IsEffect())
                {
                    if (m.IsSendBySelf)
                    {
                        hasSendMessage = true;
                    }
                    else
                    {
                        hasReceiveMsg = true;
                    }
                }

                if (hasSendMessage && hasReceiveMsg)
                {
                    break;
                }
            }

            return hasReceiveMsg && hasSendMessage;
        }
    }
}
