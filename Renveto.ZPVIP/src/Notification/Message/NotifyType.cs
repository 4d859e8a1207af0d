/*
 * Five notification categories, each pinned to an explicit integer value from 0 to 4.
 */
namespace Renveto.ZPVIP.Notification.Message
{
    public enum NotifyType
    {
        //聊天
        IM = 0,
        //系统通知
        SYSTEM_MSG = 1,
        //访客总数量
        VISITORS = 2,
        //收到的简历
        RESUME_RECEIVE = 3,
        //推荐的简历
        RESUME_RECOMMEND = 4
    }
}
