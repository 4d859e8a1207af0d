/*
 * Response body for fast-reply update and delete, holding only a result string.
 */
namespace Renveto.IMUILib.Chat.Data.FastReply.Bean
{
    public class ReplyBean
    {
        private string result;

        public string Result { get => result; set => result = value; }
    }
}
