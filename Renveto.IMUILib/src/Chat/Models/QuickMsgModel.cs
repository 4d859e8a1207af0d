namespace Renveto.IMUILib.Chat.Models
{
    /// <summary>
    /// 快捷回复: Type 1为回复内容, 2为提示项
    /// </summary>
    public class QuickMsgModel
    {
        public int Type { get; set; }

        public string Content { get; set; }

        public string MessageId { get; set; }
    }
}
