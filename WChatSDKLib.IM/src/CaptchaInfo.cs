using System;
using Newtonsoft.Json;
using WChatSDKLib.IM.Utils;

namespace WChatSDKLib.IM
{
    /// <summary>
    /// 验证码: 图片(Base64)和校验时回传的responseId
    /// </summary>
    public class CaptchaInfo
    {
        [JsonProperty("pic_base64_data")]
        public string PicBase64Data { get; set; }

        [JsonProperty("response_id")]
        public string ResponseId { get; set; }

        /// <summary>
        /// Null for an empty or unreadable response.
        /// </summary>
        public static CaptchaInfo Parser(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }

            try
            {
                return JsonConvert.DeserializeObject<CaptchaInfo>(json);
            }
            catch (Exception e)
            {
                ImLog.E(e, "CaptchaInfo Parser");
            }

            return null;
        }
    }
}
