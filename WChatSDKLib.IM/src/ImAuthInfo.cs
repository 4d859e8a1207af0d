using Newtonsoft.Json;
using WChatCPPWarpLib.Bean;

namespace WChatSDKLib.IM
{
    /// <summary>
    /// 登录IM的凭证: 用户、设备ID和IM token
    /// </summary>
    public class ImAuthInfo
    {
        public ImUser User { get; }

        public string DeviceId { get; }

        public string ImToken { get; }

        public ImAuthInfo(ImUser user, string deviceId, string imToken)
        {
            User = user;
            DeviceId = deviceId;
            ImToken = imToken;
        }

        /// <summary>
        /// 用户和token都有效
        /// </summary>
        public bool Check()
        {
            return User != null && !User.CheckIdInvalid() && !string.IsNullOrEmpty(ImToken);
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
