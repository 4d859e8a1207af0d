/*
 * Parses server system messages of the "ZPPC_SysMsg" type. The tid field decides whether the
 * message is a notification carrying a full SystemMessage or a router message carrying a URL.
 * Parsing stops early for null content or a different type, which leaves Tid unset (0 on a new
 * instance), and MsgNotifyHelper's switch then does nothing. The message is receive-only: packing
 * writes nothing and the display text is empty.
 */
using Newtonsoft.Json.Linq;
using Renveto.IMUILib.SystemMsg.Models;
using Renveto.ZPVIP.Utils;
using WChatSDKLib.IM.Msg;

namespace Renveto.IMUILib.ImSdk.Msgs.SysMsg
{
    public class ImZpSysMsg : ImMessage
    {
        /// <summary>
        /// 系统消息
        /// </summary>
        public const int TID_SYS_NOTIFY_MSG = 100;

        /// <summary>
        /// 路由消息
        /// </summary>
        public const int TID_SYS_ROUTER_MSG = 101;

        /// <summary>
        /// Set only from the parsed tid. TID_SYS_NOTIFY_MSG selects notification parsing and
        /// TID_SYS_ROUTER_MSG selects router parsing.
        /// </summary>
        public int Tid { get; private set; }

        public string Url { get; private set; }
        public SystemMessage SysMsg { get; private set; }

        protected override void UnPack(JObject contentJson)
        {
            if (contentJson == null)
            {
                return;
            }

            string messageType = contentJson.OptString("type", "");

            if (!"ZPPC_SysMsg".Equals(messageType))
            {
                return;
            }

            Tid = contentJson.OptInt("tid", 0);

            // Each branch fills only its own field. A notification leaves Url unset, a router
            // message leaves SysMsg unset, and the default branch clears both.
            switch (Tid)
            {
                case TID_SYS_NOTIFY_MSG:
                    UnPackSysNotifyMsg(contentJson);
                    break;
                case TID_SYS_ROUTER_MSG:
                    UnPackSysRouterMsg(contentJson);
                    break;
                default:
                    SysMsg = null;
                    Url = "";
                    break;
            }
        }


        private void UnPackSysNotifyMsg(JObject contentJson)
        {
            JObject mgsJson = contentJson.OptJObject("msg");
            // Without a msg object nothing is set, and SysMsg stays as it was, which is null on a
            // new instance.
            if (mgsJson != null)
            {
                // An existing SysMsg is reused rather than replaced, and each field below is
                // overwritten with the parsed value or the given default.
                if (SysMsg == null)
                {
                    SysMsg = new SystemMessage();
                }

                // bStore defaults to true, while every other flag here defaults to false.
                SysMsg.BStore = mgsJson.OptBool("bStore", true);
                SysMsg.Id = mgsJson.OptString("id", "");
                SysMsg.Time = mgsJson.OptLong("time", 0);
                SysMsg.Title = mgsJson.OptString("title", "");
                SysMsg.Type = mgsJson.OptInt("type", 0);
                SysMsg.Extends = mgsJson.OptString("extends", "");
                SysMsg.MsgDesc = mgsJson.OptString("desc", "");
                SysMsg.NTitle = mgsJson.OptString("nTitle", "");
                SysMsg.NSubTitle = mgsJson.OptString("nSubTitle", "");
                SysMsg.NRouter = mgsJson.OptString("nRouter", "");
                SysMsg.NIcon = mgsJson.OptString("nIcon", "");
                SysMsg.NDesc = mgsJson.OptString("nDesc", "");
                SysMsg.NSound = mgsJson.OptBool("nSound", false);
                SysMsg.DShowButton = mgsJson.OptBool("dShowButton", false);
                SysMsg.DRouter = mgsJson.OptString("dRouter", "");
                SysMsg.DTitle = mgsJson.OptString("dTitle", "");
                SysMsg.DContent = mgsJson.OptString("dContent", "");
                SysMsg.DH5 = mgsJson.OptString("dH5", "");
                SysMsg.DImg = mgsJson.OptString("dImg", "");
                SysMsg.DButtonText = mgsJson.OptString("dButtonText", "");
                SysMsg.Biz = mgsJson.OptString("biz", "");
                // enforceRemind arrives as a string and counts as true only when it is exactly
                // "1". Any other value, including "true", gives false.
                SysMsg.EnforceRemind = mgsJson.OptString("enforceRemind", "") == "1";
            }
        }

        private void UnPackSysRouterMsg(JObject contentJson)
        {
            // An empty URL is what MsgNotifyHelper treats as nothing to route.
            Url = contentJson.OptString("url", "");
        }

        protected override void Pack(JObject contentJson)
        {
            // 暂时没有发送系统消息的需求
        }

        public override string DisplayDesc()
        {
            return "";
        }
    }
}
