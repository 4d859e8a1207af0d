/*
 * Base address passed, with a path, to each fast-reply task.
 */
namespace Renveto.IMUILib.Chat.Data.FastReply
{
    class ZPReplyConfig
    {
        public const string REPLY_URL = "https://im-service.example/";

    }
}
