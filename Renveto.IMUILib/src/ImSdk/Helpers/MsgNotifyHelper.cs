/*
 * A single shared listener that reacts to incoming IM messages and to changes in the chat list.
 * Init registers it with the messenger and the chat data source, removing any earlier registration
 * first. When the chat list changes, the last message of the chat that the data source reports as
 * last unread is pushed to the unread notifier, or null is pushed when there is no such chat.
 * Incoming system messages are acknowledged to their sender while still unread. Notification
 * messages then go to the system message manager, and router messages hand their URL to the router
 * service.
 */
namespace Renveto.IMUILib.ImSdk.Helpers
{
    using WChatCPPWarpLib.Bean;
    using WChatSDKLib.IM;
    using WChatSDKLib.IM.Interface;
    using WChatSDKLib.IM.Msg;
    using WChatSDKLib.IM.Utils;
    using Renveto.IMUILib.ImSdk.Cache;
    using Renveto.IMUILib.ImSdk.Msgs.SysMsg;
    using Renveto.IMUILib.SystemMsg.Models;
    using Renveto.IMUILib.SystemMsgr;
    using Renveto.IMUILib.Utils;
    using Renveto.ZPVIP.Protocol.Router;
    using Renveto.ZPVIP.Utils;

    public class MsgNotifyHelper : IReceiveMsgListener
    {
        private static readonly MsgNotifyHelper NotifyHelper = new MsgNotifyHelper();

        private MsgNotifyHelper()
        {
        }

        public static MsgNotifyHelper Get()
        {
            return NotifyHelper;
        }

        public void Init()
        {
            ImSdkMgr.Get().Messenger.UnRegReceiveMsgCallback(this);
            ImSdkMgr.Get().Messenger.RegReceiveMsgCallback(this);
            // Removing the handler before adding it means repeated Init calls still leave one
            // handler on this event, which would otherwise run once per extra subscription.
            ImChatDataSource.Instance.DataChangeCbs -= OnChatListChanged;
            ImChatDataSource.Instance.DataChangeCbs += OnChatListChanged;
        }

        private static void OnChatListChanged()
        {
            ImChatBean chat = ImChatDataSource.Instance.LastUnReadChat;
            if (chat == null)
            {
                NotifyUtil.NotifyUnReadMessage(null);
                return;
            }

            // When the chat exists but has no last message, no notify call is made at all.
            if (chat?.Talk?.LastMsg != null)
            {
                NotifyUtil.NotifyUnReadMessage(chat.Talk.LastMsg);
            }
        }

        public void OnReceiveMsg(ImMessage msg, int errCode)
        {
            // Failed receives and null messages are dropped, and only messages parsed as
            // ImZpSysMsg get any handling below.
            if (errCode != ErrCodeHelper.Code(ErrCode.SUCCEED) || msg == null)
            {
                return;
            }

            var sysMsg = msg as ImZpSysMsg;

            if (sysMsg != null)
            {
                try
                {
                    // The acknowledgement runs only for unread messages with a sender, and any
                    // exception is logged so it cannot stop the dispatch below.
                    if (msg.Sender != null && !msg.IsRead)
                    {
                        ImSdkMgr.Instance.Chat.AckTalkShow(msg.Sender);
                    }
                }
                catch (System.Exception e)
                {
                    ImLog.D(e.ToString());
                }

                // A tid other than the two constants does nothing after the acknowledgement.
                switch (sysMsg.Tid)
                {
                    case ImZpSysMsg.TID_SYS_NOTIFY_MSG:
                        SystemMessage systemMessage = sysMsg?.SysMsg;
                        // Read messages are logged but not handed to the manager.
                        if (systemMessage != null && !msg.IsRead)
                        {
                            SystemMessageManager.GetInstance().ReceiveMessage(systemMessage);
                        }
                        ImLog.D("获取系统消息数据    " + systemMessage?.Title);
                        break;

                    case ImZpSysMsg.TID_SYS_ROUTER_MSG:

                        if (!string.IsNullOrEmpty(sysMsg.Url))
                        {
                            // Router messages that are already read, or that have an empty URL,
                            // are not routed.
                            if (!msg.IsRead)
                            {
                                ServiceProvider.GetService<IRouterManager>().RouterHandler(sysMsg.Url, null);
                            }
                        }

                        break;
                }
            }
        }
    }
}
