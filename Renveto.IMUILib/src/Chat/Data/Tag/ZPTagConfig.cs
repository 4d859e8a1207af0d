/*
 * Base address passed, with the update path, to the user-tag task.
 */
namespace Renveto.IMUILib.Chat.Data.Tag
{
    class ZPTagConfig
    {
        public const string TAG_URL = "https://im-service.example/";
    }
}
