/*
 * Response of a fast-reply add, carrying the new reply's id and content, which FastReplyDataSource
 * caches.
 */
namespace Renveto.IMUILib.Chat.Data.FastReply.Bean
{
    public class ReplyAddBean
    {
        private string messageId;
        private string content;
        private string result;

        public string MessageId { get => messageId; set => messageId = value; }
        public string Content { get => content; set => content = value; }
        public string Result { get => result; set => result = value; }
    }
}
