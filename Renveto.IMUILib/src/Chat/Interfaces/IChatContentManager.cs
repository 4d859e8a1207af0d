/*
 * Contract for a chat view that holds the current chat user, takes incoming messages and clears
 * its content.
 */
using WChatSDKLib.IM.Msg;
using Renveto.IMUILib.Chat.Models;

namespace Renveto.IMUILib.Chat.Interfaces
{
    public interface IChatContentManager
    {
        //聊天对象
        IMChatUser ChatUser { get; set; }

        //接收消息
        void ReceiveMessage(ImMessage msg);

        void ClearChatContent();


    }
}
