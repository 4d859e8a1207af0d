/*
 * Builds the fast-reply update request, sending the reply's id and new text as messageId and
 * content, with a ReplyBean response.
 */
using ZENLELIA.Windows.ServerApi;
using Renveto.IMUILib.Chat.Data.FastReply.Bean;

namespace Renveto.IMUILib.Chat.Data.FastReply.Task
{
    class ReplyUpdateTask: QyImRestTask<ReplyBean>
    {
        public ReplyUpdateTask(string messageId, string content) 
            : base(ZPReplyConfig.REPLY_URL, "fastReply/update")
        {
            Param("messageId", messageId).Param("content", content);
        }
    }
}
