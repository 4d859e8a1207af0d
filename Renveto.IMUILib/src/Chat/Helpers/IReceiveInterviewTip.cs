using Renveto.IMUILib.ImSdk.Msgs;

namespace Renveto.IMUILib.Chat.Helpers
{
    /// <summary>
    /// Lets a holder be told when a new interview reminder arrives for a user.
    /// </summary>
    interface IReceiveInterviewTip
    {
        /// <summary>
        /// 接受最最新面试提醒消息
        /// </summary>
        /// <param name="userId">用户Id</param>
        /// <param name="richModel">富文本消息</param>
        void OnInsertInterviewTipCallBack(string userId, CustomRichTextModel richModel);
    }
}
