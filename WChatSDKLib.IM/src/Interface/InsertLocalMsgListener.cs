using WChatCPPWarpLib;
using WChatCPPWarpLib.Bean;
using static WChatCPPWarpLib.Define;
using WChatSDKLib.IM.Core;
using WChatSDKLib.IM.Msg;
using WChatSDKLib.IM.Utils;

namespace WChatSDKLib.IM.Interface {
    /// <summary>
    /// [InsertLocalMsgListener] 插入本地消息的回调接口
    /// </summary>
    public interface InsertLocalMsgListener {
        /// <summary>
        /// 插入本地消息结果的回调
        /// </summary>
        /// <param name="msg">ImMessage 类型的消息对象</param>
        /// <param name="errCode">错误代码</param>
        void OnInsertLocalMsgResult(ImMessage msg, int errCode);
    }
}
