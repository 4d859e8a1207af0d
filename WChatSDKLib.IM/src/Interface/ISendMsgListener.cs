using WChatSDKLib.IM.Msg;

/// <summary>
/// 发送消息回调相关的接口定义
/// </summary>
namespace WChatSDKLib.IM.Interface {
    /// <summary>
    /// 消息发送回调一定会在第一次SqlDb insert之后，但是发送之前调用#OnAfterSaveMsg
    /// 发送结果将通过#OnSendMsgResult返回
    /// </summary>
    public interface ISendMsgListener {
        /// <summary>
        /// 在消息保存到数据库后调用
        /// </summary>
        void OnAfterSaveMsg(ImMessage msg, int errCode);

        /// <summary>
        /// 消息发送结果的回调
        /// </summary>
        void OnSendMsgResult(ImMessage msg, int errCode);
    }
}
