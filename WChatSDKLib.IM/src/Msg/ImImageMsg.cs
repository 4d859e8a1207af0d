/*
 * Image message that reads and writes its url and image size under the same three content keys.
 * Width and height are kept as strings, and missing keys unpack as empty strings.
 */
using Newtonsoft.Json.Linq;
using WChatCPPWarpLib.Bean;
namespace WChatSDKLib.IM.Msg
{

    public class ImImageMsg : ImMessage
    {
       public string Url { get; set; }

		public string Image_width { get; set; }

		public string Image_height { get; set; }

		public ImImageMsg() : base()
	    {

	    }

		protected override void UnPack(JObject contentJson)
		{
			Url = contentJson.OptString("url", "");
			Image_width = contentJson.OptString("image_width", "");
			Image_height = contentJson.OptString("image_height", "");
		}

		protected override void Pack(JObject contentJson)
		{
			contentJson.Add("url", Url);
			contentJson.Add("image_width", Image_width);
			contentJson.Add("image_height", Image_height);
		}

		public override string DisplayDesc()
		{
			return "【图片消息】";
		}
    }
}
