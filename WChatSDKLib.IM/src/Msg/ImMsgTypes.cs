/*
 * Holds the IM message type strings. The Text value "text" is the same string that MsgJsonKeys
 * uses as the key for tip text.
 */
using Newtonsoft.Json;

namespace WChatSDKLib.IM.Msg
{
    // IM 消息类型声明
    public static class ImMsgTypes
    {
        public const string Text = "text";          // 纯文本
        public const string Image = "image";        // 图片
        public const string Tip = "tip";            // 系统提示
        public const string Call = "call";          // 系统通知
        public const string RENVETO_CARD = "renveto_card"; // 卡片消息
        public const string TYPE_UNIVERSAL_CARD2 = "universal_card2"; // 富文本消息

    }
}
