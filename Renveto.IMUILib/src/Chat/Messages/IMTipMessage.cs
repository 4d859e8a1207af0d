using WChatSDKLib.IM.Msg;

namespace Renveto.IMUILib.Chat.Messages
{
    /// <summary>
    /// 提示消息，clickFormat为其中的链接
    /// </summary>
    public class IMTipMessage : IMMessage
    {
        public IMTipMessage(ImMessage message, RichTextModel richText, string text) : base(message)
        {
            TipText = richText?.RichText ?? text;
            clickFormat = richText?.Formats?.Count > 0 ? richText.Formats[0] : null;
        }

        public string TipText { get; }

        public RichFormat clickFormat { get; }
    }
}
