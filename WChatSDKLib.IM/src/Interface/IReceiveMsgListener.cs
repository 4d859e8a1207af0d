/*
 * Callback receiving an incoming message together with an int error code.
 */
using WChatSDKLib.IM.Msg;

namespace WChatSDKLib.IM.Interface {
    public interface IReceiveMsgListener {
        void OnReceiveMsg(ImMessage msg, int errCode);
    }
}
