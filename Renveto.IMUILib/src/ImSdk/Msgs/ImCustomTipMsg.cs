/*
 * Defines a custom tip message that carries plain text and optional rich text in the message
 * content JSON. The rich part is stored as a serialized JSON string under its own key, not as a
 * nested object. Packing and unpacking both swallow serialization errors, so a bad rich part
 * leaves only the plain text in use. The display text prefers the rich description and falls back
 * to the plain text.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renveto.ZPVIP.Protocol;
using WChatCPPWarpLib.Bean;
using WChatSDKLib.IM.Msg;

namespace Renveto.IMUILib.ImSdk.Msgs
{
    public class ImCustomTipMsg : ImMessage
    {
        public String text { get; set; }

        public CustomRichTextModel RichTextInfo { get; set; }

        public ImCustomTipMsg()
        {
        }

        public ImCustomTipMsg(String content, CustomRichTextModel richTextInfo)
        {
            text = content;
            RichTextInfo = richTextInfo;
        }

        protected override void UnPack(JObject contentJson)
        {
            text = JsonHelper.OptString(contentJson, "custom_tip", "");
            var customTipRichTxt = JsonHelper.OptString(contentJson, "custom_tip_rich", "");
            if (customTipRichTxt != null)
            {
                try
                {
                    // An unparsable rich string is ignored and RichTextInfo keeps whatever value
                    // it had before.
                    RichTextInfo =
                        (CustomRichTextModel)JsonConvert.DeserializeObject(customTipRichTxt,
                            typeof(CustomRichTextModel));
                }
                catch (Exception e)
                {
                }
            }
        }
    
        protected override void Pack(JObject contentJson)
        {
            contentJson.Add("custom_tip", text);
            try
            {
                // With Newtonsoft, a null RichTextInfo serializes to the string "null", so the
                // rich key is still written in that case.
                var customTipRichTxt =  JsonConvert.SerializeObject(RichTextInfo);
                if (customTipRichTxt != null)
                {
                    contentJson.Add("custom_tip_rich", customTipRichTxt);
                }
            }
            catch
            {
            }
        }

        public override string DisplayDesc()
        {
            // Falls back to text when there is no rich model or its description is null. An empty
            // description is still returned as is.
            if (RichTextInfo?.Desc == null)
            {
                return text;
            }
            return RichTextInfo.Desc;
        }
    }

    public class CustomRichTextModel : RichTextModel
    {
        public String Desc { get; set; }

        public CustomTipType TipType { get; set; }
    
    }
}
