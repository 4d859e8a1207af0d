using Renveto.ZPVIP.Utils;
using WChatCPPWarpLib.Bean;
using WChatSDKLib.IM;

namespace Renveto.IMUILib.List.Models
{
    public class ChatUserInfo
    {
        public ImTalk tTalk { get; set; }

        public string userName { get; set; }

        public string Header { get; set; }

        public string id { get; set; }

        // 最后一条消息的描述，列表显示用
        public string LastMsgDesc
        {
            get { return tTalk?.LastMsg?.DisplayDesc(); }
        }

        /// <summary>
        /// 岗位信息id: the id in the refer the SDK keeps for the user, "" when none.
        /// </summary>
        public static string getReferInfoId(ImUser user)
        {
            if (user == null)
            {
                return "";
            }

            return JsonUtils.OptString(JsonUtils.ToJsonObject(ImSdkMgr.ReferMgr.GetReferStrUnEmpty(user)), "id", "");
        }
    }
}
