using System.Collections.Generic;
using WChatSDKLib.IM.Msg;

namespace WChatSDKLib.IM.Interface {
    /// <summary>
    /// [IFetchHistoryMsgListener] 聊天记录获取的回调
    /// </summary>
    public interface IFetchHistoryMsgListener {
        /// <summary>
        /// 聊天记录获取结果回调
        /// </summary>
        void OnFetchHistoryMsg(List<ImMessage> messages, int retCode);
    }
}
