/*
 * Gives a view two settable ICommand properties for binding the resend and click actions of
 * messages.
 */
using System.Windows;
using System.Windows.Input;

namespace Renveto.IMUILib.Chat.Interfaces
{
    interface IChatMessageHandle
    {
        /// <summary>
        /// 发送失败Item的点击事件
        /// </summary>
        ICommand MessageResentAction  { set; get; }

        /// <summary>
        /// 普通撩撩富文本点击事件
        /// </summary>
        ICommand MessageClickCommand { get; set; }
        
    }
}
