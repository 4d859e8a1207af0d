/*
 * Holds the default talk-type codes, which contain only the numeric code for TalkType.NORMAL.
 */
using WChatCPPWarpLib.Bean;
using static WChatCPPWarpLib.Define;
using WChatSDKLib.IM.Core;
using WChatSDKLib.IM.Msg;
namespace WChatSDKLib.IM.Interface
{
	public static class ChatLogicHelper
	{
		public static readonly int[] DefTalkTypes =
		{
			WChatCPPWarpLib.TalkTypeHelper.Code(TalkType.NORMAL),
		};
	}
}
