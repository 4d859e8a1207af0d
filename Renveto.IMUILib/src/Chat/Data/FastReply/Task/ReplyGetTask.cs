/*
 * Builds the parameterless fast-reply list request; FastReplyDataSource parses its untyped
 * response itself.
 */
using ZENLELIA.Windows.ServerApi;
using Renveto.IMUILib.Chat.Data.FastReply.Bean;

namespace Renveto.IMUILib.Chat.Data.FastReply.Task
{
    class ReplyGetTask: QyImRestTask
    {
        public ReplyGetTask() 
            :base(ZPReplyConfig.REPLY_URL, "fastReply/get")
        {
        }
    }
}
