/*
 * Holds a plain text chat message whose text travels under the content JSON's "msg" key. UnPack
 * also reads an auto-reply flag from the JSON in Extra, while Pack adds only the text.
 */
using Newtonsoft.Json.Linq;
using WChatCPPWarpLib.Bean;

namespace WChatSDKLib.IM.Msg
{
    public class ImTextMsg : ImMessage
    {
        public string Msg { get; set; }

        public bool AIHRAutoReply { get; set; }
        
        public ImTextMsg()
        {
        }

        public ImTextMsg(string msg)
        {
            Msg = msg;
        }

        protected override void UnPack(JObject contentJson)
        {
            // A missing "msg" key yields an empty string, not null.
            Msg = JsonHelper.OptString(contentJson, "msg", "");

            var extra = Extra;
            // If Extra is malformed JSON, the error is only logged, so Msg stays set and
            // AIHRAutoReply keeps its prior value.
            try
            {
                if (extra != null)
                {
                    var extraJson = JObject.Parse(extra);
                    if (extraJson != null)
                    {
                        var zcmclientJson = JsonHelper.OptJObject(extraJson, "zcmclient", null);
                        if (zcmclientJson != null)
                        {
                            // The flag comes from the nested "zcmclient" object's "isaihrautoack"
                            // key.
                            AIHRAutoReply = JsonHelper.OptBool(zcmclientJson, "isaihrautoack");
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
        }

        protected override void Pack(JObject contentJson)
        {
            contentJson.Add("msg", Msg);
        }

        public override string DisplayDesc()
        {
            // This is null for a message made with the default constructor and never unpacked.
            return Msg;
        }
    }
}
