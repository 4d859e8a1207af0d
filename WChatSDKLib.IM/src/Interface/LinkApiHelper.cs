/*
 * Declares the callback signature that reports a new connection status to listeners.
 */
using static WChatCPPWarpLib.Define;
using WChatSDKLib.IM.Msg;
using static WChatSDKLib.IM.Interface.UserDataHelper;

namespace WChatSDKLib.IM.Interface
{   
    public static class LinkApiHelper
    {       
        public delegate void OnConnectStatusChanged(ConnectionStatus newStatus);
    }
}
