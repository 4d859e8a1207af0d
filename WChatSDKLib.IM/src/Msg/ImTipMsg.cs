/*
 * Tip message that carries plain text, with optional rich-text formatting read from the shared
 * extra JSON. UnPack takes text from the content. When extra holds a richtext_format object, it
 * builds a RichTextModel with one RichFormat for each entry of its format list. Pack writes only
 * text; the rich text travels inside extra, which the base class writes.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using WChatCPPWarpLib.Bean;

namespace WChatSDKLib.IM.Msg
{
	public class ImTipMsg : ImMessage
	{
		public string text { get; set; }
		
		// 文本中是否使用富文本
		public bool IsRichText { get; set; } = false;
		// 富文本详细信息
		public RichTextModel RichTextInfo { get; set; }

		public ImTipMsg() : base()
		{
		}

		protected override void UnPack(JObject contentJson)
		{
			text = JsonHelper.OptString(contentJson, "text");

			var extraStr = this.Extra;
			if (extraStr != null)
			{
				try
				{
					// Any parse or cast failure below is swallowed. Malformed extra therefore
					// leaves RichTextInfo unset, or set with only the entries read before the
					// failure.
					JObject jsonObject = JObject.Parse(extraStr);
					if (jsonObject != null)
					{
						JObject richTextJObject = JsonHelper.OptJObject(jsonObject, "richtext_format", null);
						// 拆分文案 需要格式化
						if (richTextJObject != null)
						{
							RichTextInfo = new RichTextModel();
							RichTextInfo.RichText = JsonHelper.OptString(richTextJObject, "richtext");
							var formats = JsonHelper.OptList(richTextJObject, "format", null);
							List<RichFormat> richFormats = new List<RichFormat>();
							RichTextInfo.Formats = richFormats;
							foreach (var item in formats)
							{
								// Each format entry must be a JSON object; a non-object entry
								// throws here and ends the loop.
								JObject formatJson = (JObject)item;
							  RichFormat richFormat = new RichFormat();
							  richFormat.action_code = JsonHelper.OptString(formatJson, "action_code");
							  richFormat.linktext = JsonHelper.OptString(formatJson, "linktext");
							  richFormat.url = JsonHelper.OptString(formatJson, "url");
							  richFormat.color = JsonHelper.OptString(formatJson, "color");
							  richFormat.bold = JsonHelper.OptString(formatJson, "bold");
							  richFormat.extend = JsonHelper.OptString(formatJson, "extend");
							  richFormats.Add(richFormat);
							}
						}
					}
				} catch (Exception e)
				{
				}
			}
		}

		protected override void Pack(JObject contentJson)
		{
			contentJson.Add("text", text);
		}
		
		public override string DisplayDesc()
		{
			return "【提示消息】";
		}
	}

	/// <summary>
	/// Rich text together with its format entries, kept in the order they appear in the JSON.
	/// </summary>
	public class RichTextModel
	{
		public string RichText { get; set; }
		public List<RichFormat> Formats { get; set; }
	}

	public class RichFormat
	{
		/// <summary>
		/// 动作类型
		/// 1.跳转路径(支持应用内协议及H5协议)，
		/// 2.外跳页面，
		/// 3.客服拨打(支持点击拨打电话)，
		/// 4.直播进房,
		/// 5.APP下载
		/// </summary>
		public string action_code { get; set; }
		public string linktext { get; set; }
		public string url { get; set; }
		public string color { get; set; }
		public string bold { get; set; }
		public string extend { get; set; }
	}
}
