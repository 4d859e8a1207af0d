using WChatCPPWarpLib;
using static WChatCPPWarpLib.Define;

namespace WChatSDKLib.IM
{
    /// <summary>
    /// Fixed identity and mode values that are compiled into every caller that uses a const.
    /// </summary>
    public static class ImConstant
    {

        /// <summary>
        /// 客户端类型
        /// </summary>
        public const string ClientType = "pcexe_cat";

        /// <summary>
        /// APP ID
        /// </summary>
        public const string AppId = "YOUR_APP_ID";

        /// <summary>
        /// IM App Name
        /// </summary>
        public const string ImAppName = "pcexe_cat";

        /// <summary>
        /// IM App Version
        /// </summary>
        public const string ImAppVersion = "1.5.3";

        /// <summary>
        /// ServerType
        /// </summary>
        public const ServerType ServerType = WChatCPPWarpLib.Define.ServerType.ONLINE;

        /// <summary>
        /// 代理能力
        /// </summary>
        public const HttpExtendFlag HttpExtendFlag = WChatCPPWarpLib.Define.HttpExtendFlag.EXTEND_FLAG_NONE;

        /// <summary>
        /// 同账户单端模式
        /// </summary>
        public const bool ImLoginSingleMode = true;

        /// <summary>
        /// A static readonly field, not a const, because its value comes from a method call at type
        /// load.
        /// </summary>
        public static readonly int Source = UserSourceHelper.Code(UserSource.RENVETO);

        /// <summary>
        /// Upper bound on chat list entries fetched in one request.
        /// </summary>
        public const int MaxChatListFetchSize = 5000;
    }
}
