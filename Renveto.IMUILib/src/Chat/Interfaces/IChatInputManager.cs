/*
 * Contract for a chat input area that is told which ChatUserInfo it serves.
 */
using Renveto.IMUILib.List.Models;

namespace Renveto.IMUILib.Chat.Interfaces
{
    public interface IChatInputManager
    {
        void CurrentChatUser(ChatUserInfo user);

    }
}
