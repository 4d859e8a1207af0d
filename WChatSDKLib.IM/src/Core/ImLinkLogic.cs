/**
 * 连接通信管理逻辑
 */

using static WChatCPPWarpLib.Define;
using WChatSDKLib.IM.Interface;

namespace WChatSDKLib.IM.Core
{
    /// <summary>
    /// Bridges connection and network events. It forwards network availability to the native
    /// client, reacts to token loss and kick-off, and republishes connection statuses through
    /// ConnectStatusListeners.
    /// </summary>
    internal class ImLinkLogic : ILinkApi, INetAvailableListener
    {
        private const int RETRY_MAX_COUNT = 3;
        private readonly Utils.AtomicNumber _reTryCount = new Utils.AtomicNumber(0);

        public ImLinkLogic()
        {
            ImSdkMgr.Get().WChat.RegConnectionCb(OnConnectionChanged);
            ImSdkMgr.Instance.AppContext.SetNetAvailableListener(this);
        }

        public void OnNetAvailableChanged(bool isAvailable)
        {
            Utils.ImLog.E($"net Status:{isAvailable}");
            ImSdkMgr.Instance.WChat.SetNetworkStatus(isAvailable);
        }

        /// <summary>
        /// A token-unavailable event is handled first and returns early, so ConnectStatusListeners
        /// is not raised for it. A kick-off logs out with ERR_CODE_KICKOUT and is still raised to
        /// listeners afterwards.
        /// </summary>
        private void OnConnectionChanged(ConnectionInfo info)
        {
            Utils.ImLog.D($"ConnectionCallback->{info}");
            // 优先处理 token失效的情况
            if (info.IsTokenUnAvailable())
            {
                Utils.ImLog.E($"ConnectionCallback im token is unAvailable :{info.ECode}#{info.EMsg}");
                DealTokenUnAvailable();
                return;
            }

            switch (info.Status)
            {
                case ConnectionStatus.KICK_OFF://强制下线 通知登录流程登出 让用户决定是否重新登录
                    ImSdkMgr.Get().LoginLogic.Logout(ImLogoutCode.ERR_CODE_KICKOUT);
                    break;
                case ConnectionStatus.CONNECTED:
                    //nop
                    break;
                case ConnectionStatus.CONNECTING:
                    //nop
                    break;
                case ConnectionStatus.DISCONNECTED:
                    //nop
                    break;
                case ConnectionStatus.UnKnown:
                    //nop
                    break;
            }
            try
            {
                // If a subscriber throws, the exception is logged, and later subscribers in the
                // event's invocation list are not called for this status.
                ConnectStatusListeners?.Invoke(info.Status);
            }
            catch (System.Exception e)
            {
                Utils.ImLog.E(e, nameof(OnConnectionChanged), "ImLinkLogic");
            }
        }

        private void DealTokenUnAvailable()
        {
            // The counter is incremented before the comparison. With RETRY_MAX_COUNT at 3, the
            // first two token failures force a login, and the third logs out with ERR_CODE_ERROR
            // and resets the count to 0. That branch is the only place the count is reset.
            if (_reTryCount.IncAndGet() < RETRY_MAX_COUNT)
            {
                Utils.ImLog.E("DealTokenUnAvailable cur retry number:" + _reTryCount.Get());
                //调用登陆
                ImSdkMgr.Get().LoginLogic.LoginForce();
            }
            else
            {
                Utils.ImLog.E("DealTokenUnAvailable over the max retry number");
                //调用强制退出
                ImSdkMgr.Get().LoginLogic.Logout(ImLogoutCode.ERR_CODE_ERROR);
                _reTryCount.SetValue(0);
            }
        }

        public event LinkApiHelper.OnConnectStatusChanged ConnectStatusListeners;
    }
}
