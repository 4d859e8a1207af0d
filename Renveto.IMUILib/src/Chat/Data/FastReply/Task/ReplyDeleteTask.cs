/*
 * Builds the fast-reply delete request, sending the reply's id as messageId, with a ReplyBean
 * response.
 */
using ZENLELIA.Windows.ServerApi;
using Renveto.IMUILib.Chat.Data.FastReply.Bean;

namespace Renveto.IMUILib.Chat.Data.FastReply.Task
{
    class ReplyDeleteTask: QyImRestTask<ReplyBean>
    {
        public ReplyDeleteTask(string messageId) : base(ZPReplyConfig.REPLY_URL, "fastReply/delete")
        {
            Param("messageId", messageId);
        }
    }
}
