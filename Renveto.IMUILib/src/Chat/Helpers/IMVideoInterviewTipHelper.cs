using System.Collections.Generic;
using Renveto.IMUILib.Chat.Messages;
using Renveto.IMUILib.ImSdk.Msgs;
using WChatSDKLib.IM.Msg;

namespace Renveto.IMUILib.Chat.Helpers
{
    /// <summary>
    /// 视频面试提醒：双方都发过消息后，在当前聊天中提醒一次可以发起视频面试
    /// </summary>
    internal class IMVideoInterviewTipHelper
    {
        private readonly string userId;
        private readonly IReceiveInterviewTip receiveInterviewTip;
        private bool tipShown;

        public IMVideoInterviewTipHelper(string userId, IReceiveInterviewTip receiveInterviewTip)
        {
            this.userId = userId;
            this.receiveInterviewTip = receiveInterviewTip;
        }

        /// <summary>
        /// 首屏消息加载后判断
        /// </summary>
        public void ViewTipPageShow(List<IMMessage> messages)
        {
            Judge(messages);
        }

        /// <summary>
        /// 收到或发出新消息后判断
        /// </summary>
        public void JudgeNewMsg(IMMessage message, List<IMMessage> messages)
        {
            if (message.Message.OtherUser?.Id == userId)
            {
                Judge(messages);
            }
        }

        private void Judge(List<IMMessage> messages)
        {
            bool sendBySelf = false;
            bool sendByOther = false;
            foreach (var message in messages)
            {
                if (message.Message is ImCustomTipMsg tipMsg && tipMsg.RichTextInfo?.TipType == CustomTipType.CustomTipType_Video)
                {
                    tipShown = true;
                }
                else if (!(message is IMTipMessage))
                {
                    sendBySelf |= message.Message.IsSendBySelf;
                    sendByOther |= !message.Message.IsSendBySelf;
                }
            }
            if (tipShown || !sendBySelf || !sendByOther)
            {
                return;
            }

            tipShown = true;
            var richModel = new CustomRichTextModel
            {
                RichText = "沟通顺利？可以发起视频面试",
                Desc = "【视频面试】",
                TipType = CustomTipType.CustomTipType_Video,
                Formats = new List<RichFormat> { new RichFormat { linktext = "发起视频面试" } }
            };
            receiveInterviewTip.OnInsertInterviewTipCallBack(userId, richModel);
        }
    }
}
