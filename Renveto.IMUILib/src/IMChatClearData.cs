using CommonServiceLocator;
using Renveto.IMUILib.Chat.Interfaces;

namespace Renveto.IMUILib
{
    /// <summary>
    /// 退出登录时清空聊天头部和聊天内容
    /// </summary>
    public static class IMChatClearData
    {
        public static void ClearChatData()
        {
            ServiceLocator.Current.GetInstance<IChatHeadManager>().ClearHeadData();
            ServiceLocator.Current.GetInstance<IChatManager>().ClearHeadData();
        }
    }
}
