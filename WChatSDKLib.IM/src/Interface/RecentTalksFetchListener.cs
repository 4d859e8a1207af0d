/*
 * Receives fetched recent talks along with a result code and the unread count.
 */
using System.Collections.Generic;

namespace WChatSDKLib.IM.Interface
{
    //会话消息回调函数
    public interface RecentTalksFetchListener {
        void OnFetchRecentTalks(int retCode, List<ImTalk> talks,int unReadCount);
    }
}
