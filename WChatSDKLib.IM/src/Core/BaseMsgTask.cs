/*
 * Shared base for message tasks run as IRunner, supplying the SDK's WChat instance, tagged logging
 * and null-safe wrapping of protocol message buffers.
 */
using WChatCPPWarpLib;
using WChatCPPWarpLib.PBBean;
using WChatSDKLib.IM.Msg;
using WChatSDKLib.IM.MsgParsers;
using WChatSDKLib.IM.Utils;

namespace WChatSDKLib.IM.Core {
    internal abstract class BaseMsgTask : IRunner {
        private const string TAG = "MsgTask";

        public abstract void Run();

        protected static WChatCpp WChat {
            // Looked up from the ImSdkMgr singleton on every access rather than cached.
            get { return ImSdkMgr.Get().WChat; }
        }

        protected static void LogD(string msg) {
            ImLog.D(msg, TAG);
        }

        protected static void LogE(string msg, System.Exception err = null) {
            ImLog.E(err, msg, TAG);
        }

        protected MsgBufWarp ToWarpBuf(WChatCPPWarpLib.PBBean.Msg buf) {
            // A null buffer from a callback stays null instead of being wrapped.
            if (buf == null) {
                return null;
            }

            return new MsgBufWarp(buf);
        }
    }
}
