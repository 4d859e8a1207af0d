/*
 * Contract for a page that switches to the chat for a given ChatUserInfo.
 */
using System.Windows;
using Renveto.IMUILib.Chat.Interfaces;
using Renveto.IMUILib.List.Models;

namespace Renveto.IMUILib.Interfaces
{
    public interface IIMPageManager
    {

        void SelectCurrentTalk(ChatUserInfo userInfo);
    }

}
