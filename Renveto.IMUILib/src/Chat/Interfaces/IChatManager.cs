using Renveto.IMUILib.List.Interfaces;

namespace Renveto.IMUILib.Chat.Interfaces
{
   /// <summary>
   /// 修改备注之后的回调
   /// </summary>
   /// <param name="isSuccess">是否成功</param>
    public delegate void UpdateDataRemarkFinish(bool isSuccess);


    /// <summary>
    /// Top-level chat control: choosing a talk, sending text and editing remarks.
    /// </summary>
    public interface IChatManager
    {
        /// <summary>
        /// 选择talk
        /// </summary>
        void SelectTalk(WChatSDKLib.IM.ImTalk talk, string username, string header);

        /// 发送文本消息
        void SendTextMessage(string msg);

        /// <summary>
        /// 更新备注
        /// </summary>
        /// <param name="remark">要更新的那一个人备注数据</param>
        /// <param name="finishDelegate">结束后的回调</param>
        void UpdateUserRemarkInfo(WChatSDKLib.IM.ImRemark remark, UpdateDataRemarkFinish finishDelegate);

        /// <summary>
        /// Clears the header shown for the current talk.
        /// </summary>
        void ClearHeadData();
    }
}
