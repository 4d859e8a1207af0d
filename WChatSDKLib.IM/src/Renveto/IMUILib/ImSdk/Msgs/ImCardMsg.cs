using Newtonsoft.Json.Linq;
using WChatCPPWarpLib.Bean;
using WChatSDKLib.IM.Msg;
using WChatSDKLib.IM.Msg.Parsers;

namespace Renveto.IMUILib.ImSdk.Msgs
{
    /// <summary>
    /// 职位卡片消息: msg → zhaopin → content 里的职位链接
    /// </summary>
    public class ImCardMsg : ImMessage
    {
        public string JobUrl { get; set; }

        public ImCardMsg()
        {
        }

        protected override void UnPack(JObject contentJson)
        {
            var job = contentJson.OptJObject(MsgJsonKeys.JobMsg)?.OptJObject(MsgJsonKeys.JobZhaopin)
                ?.OptJObject(MsgJsonKeys.JobContent);
            JobUrl = job?.OptString(MsgJsonKeys.JobUrl, null);
        }

        protected override void Pack(JObject contentJson)
        {
            var job = new JObject { { MsgJsonKeys.JobUrl, JobUrl } };
            contentJson.Add(MsgJsonKeys.JobMsg,
                new JObject { { MsgJsonKeys.JobZhaopin, new JObject { { MsgJsonKeys.JobContent, job } } } });
        }

        public override string DisplayDesc()
        {
            return "[卡片]";
        }
    }
}
