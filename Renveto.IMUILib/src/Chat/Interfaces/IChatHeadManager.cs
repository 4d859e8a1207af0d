/*
 * Contract for a chat header that shows a ChatUserInfo, reports expand or collapse through a bool
 * callback, and clears its data.
 */
using Renveto.IMUILib.List.Models;

namespace Renveto.IMUILib.Chat.Interfaces
{
    /// <summary>
    /// 展开详细信息
    /// </summary>
    /// <param name="expand">是否展开</param>
    public delegate void AddEventHandle(bool expand);

    public interface IChatHeadManager
    {
        void CurrentChatUser(ChatUserInfo userInfo);

        /*
         * 展开回调
         */
        void ExpandHandleCallBack(AddEventHandle _ExpandHandle);

        void ClearHeadData();



    }
}
