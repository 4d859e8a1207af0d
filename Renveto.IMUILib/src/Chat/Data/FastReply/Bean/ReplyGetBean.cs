/*
 * Shape of the fast-reply list response, parsed from JSON: a message, a code and the id and
 * content pairs that FastReplyDataSource caches and returns.
 */
using System.Collections.Generic;

namespace Renveto.IMUILib.Chat.Data.FastReply.Bean
{
    public class ReplyGetBean
    {
        private List<ReplyGetData> data;
        private string message;
        private string code;

        public string Message { get => message; set => message = value; }
        public string Code { get => code; set => code = value; }
        public List<ReplyGetData> Data { get => data; set => data = value; }
    }

    public class ReplyGetData
    {
        private string messageId;
        private string content;

        /// <summary>
        /// Also used by FastReplyDataSource to rebuild list entries from its cache.
        /// </summary>
        public ReplyGetData(string messageId, string content) {
            MessageId = messageId;
            Content = content;
        }

        public string MessageId { get => messageId; set => messageId = value; }
        public string Content { get => content; set => content = value; }
    }
}
