/*
 * Builds the fast-reply add request, sending the reply text as content; its response is typed as
 * ReplyAddBean.
 */
using ZENLELIA.Windows.ServerApi;
using Renveto.IMUILib.Chat.Data.FastReply.Bean;

namespace Renveto.IMUILib.Chat.Data.FastReply.Task
{
    class ReplyAddTask: QyImRestTask<ReplyAddBean>
    {
        public ReplyAddTask(string content) 
            :base(ZPReplyConfig.REPLY_URL, "fastReply/add")
        {
            this.Param("content", content);
        }
    }
}
