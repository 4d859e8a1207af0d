using System.Collections.Generic;

namespace WChatSDKLib.IM.Interface {
    /// <summary>
    /// [ITalkListChangedListener] 会话列表变化监听器
    /// </summary>
    public interface ITalkListChangedListener {
        /// <summary>
        /// 会话列表变化回调
        /// </summary>
        void OnTalkListChanged(int retCode, List<ImTalk> talks);
    }
}
