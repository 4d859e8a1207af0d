/*
 * Fallback message with a fixed display text. It reads and writes no content fields, so only the
 * base type and extra are packed.
 */
using Newtonsoft.Json.Linq;

namespace WChatSDKLib.IM.Msg
{

	public class ImUnKnownMsg : ImMessage
    {
		/// <summary>
		/// 消息展示内容
		/// </summary>
		public string Msg { get;set; }

	    public ImUnKnownMsg() : base()
	    {
		    Msg = "【该消息暂不支持在客户端展示】";

	    }

	    protected override void UnPack(JObject contentJson)
	    {
	    }

	    protected override void Pack(JObject contentJson)
	    {
	    }

	    public override string DisplayDesc()
	    {
		    return "该消息暂不支持在客户端展示";
	    }
    }
}
