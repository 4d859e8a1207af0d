using WChatCPPWarpLib.Define;
using WChatSDKLib.Config;
using WChatSDKLib.IM.Define;
using WChatSDKLib.IM.Interface.Base;
using WChatSDKLib.IM.Interface.Referer;
using WChatSDKLib.IM.Interface.V2;
using WChatSDKLib.IM.Msg;
using WChatSDKLib.Json;
using WChatSDKLib.NetWork;
using WChatSDKLib.NetWork.Api;
using static WChatSDKLib.IM.Interface.UserDataHelper;

namespace WChatSDKLib.IM.Interface
{   
    public static class LinkApiHelper
    {       
        /// <summary>
        /// Handlers receive only the new status, so a caller that needs the previous status must
        /// keep it.
        /// </summary>
        public delegate void OnConnectStatusChanged(ConnectionStatus newStatus);
    }
}
