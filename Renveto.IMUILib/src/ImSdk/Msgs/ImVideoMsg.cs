/*
 * Defines a video message whose only payload is a content string. It is stored under one key in
 * the message content JSON and shown in summaries behind a fixed video-message prefix.
 */
using Newtonsoft.Json.Linq;
using WChatCPPWarpLib.Bean;
using WChatSDKLib.IM.Msg;

namespace Renveto.IMUILib.ImSdk.Msgs
{
    public class ImVideoMsg:ImMessage
    {
        public string Content { get; set; }
        public ImVideoMsg()
        {
        }

        public ImVideoMsg(string content)
        {
            Content = content;
        }

        protected override void UnPack(JObject contentJson)
        {
            Content = JsonHelper.OptString(contentJson, "video_content", "");
        }

        protected override void Pack(JObject contentJson)
        {
            contentJson.Add("video_content", Content);
        }

        public override string DisplayDesc()
        {
            return "【视频消息】" + Content;
        }
    }
}
