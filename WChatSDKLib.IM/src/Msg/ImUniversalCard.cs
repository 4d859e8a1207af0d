/*
 * Card message with a title, PC link, price, source and labels, all of which can be set only by
 * UnPack.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using WChatCPPWarpLib.Bean;

namespace WChatSDKLib.IM.Msg
{
    public class ImUniversalCard : ImMessage
    {
	    public string card_title { get; private set; }
	    public string card_action_pc_url { get; private set; }
	    public string card_price { get; private set; }
	    public string card_source { get; private set; }
	    public List<string> card_labels { get; private set; }

	    public ImUniversalCard() : base() { }

	    protected override void UnPack(JObject contentJson)
	    {
		    card_title = contentJson.OptString("card_title"); 
		    card_action_pc_url = contentJson.OptString("card_action_pc_url"); 
		    card_price = contentJson.OptString("card_price"); 
		    card_source = contentJson.OptString("card_source"); 

		    // card_labels stays null when the array is missing or empty.
		    var jArray = contentJson.OptList("card_labels", null);
		    if (jArray?.Count > 0)
		    {
			    card_labels = new List<string>();
			    foreach (var jToken in jArray)
			    {
				    // The explicit string conversion gives null for a JSON null token, and such
				    // labels are skipped.
				    var label = (string) jToken;
				    if (label != null)
				    {
					    card_labels.Add(label);
				    }
			    }
		    }
	    }
	    /// <summary>
	    /// Writes only the four text fields; card_labels is not packed.
	    /// </summary>
	    protected override void Pack(JObject contentJson)
	    {
		    contentJson.Add("card_title", card_title); 
		    contentJson.Add("card_action_pc_url", card_action_pc_url); 
		    contentJson.Add("card_price", card_price); 
		    contentJson.Add("card_source", card_source); 
	    }

	    public override string DisplayDesc()
		{
			return "[卡片]";
		}
    }
}
