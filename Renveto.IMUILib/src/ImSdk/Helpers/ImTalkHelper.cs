/*
 * Extension helpers that turn an IM talk into display strings for a contact list. Each returns an
 * empty string rather than null when the talk, its contact or the needed field is missing.
 */
namespace Renveto.IMUILib.ImSdk.Helpers
{
    using WChatSDKLib.IM;
    using WChatSDKLib.IM.Utils;
    using Renveto.IMUILib.ImSdk.Utils;

    public static class ImTalkHelper
    {
        public static string DisplayFormatUpdateTime(this ImTalk talk)
        {
            // A zero update time is treated as no timestamp and shown blank. Any other value is
            // converted with TimeUtils.From and shown as HH:mm for today or MM/dd for other days.
            if (talk == null || talk.TalkUpdateTime == 0)
            {
                return "";
            }

            return TimeFormatUtils.FormatTime(TimeUtils.From(talk.TalkUpdateTime));
        }

        /// <summary>
        /// 获取 IM 头像
        /// </summary>
        /// <param name="talk"></param>
        /// <returns></returns>
        public static string GetImContactAvatar(this ImTalk talk)
        {
            // The null-conditional chain covers a null talk, contact or user in one test.
            if (talk?.Contact?.User == null)
            {
                return "";
            }

            return talk.Contact.User.Avatar ?? "";
        }

        /// <summary>
        /// 获取 IM 联系人昵称
        /// </summary>
        /// <param name="talk"></param>
        /// <returns></returns>
        public static string GetImContactUserName(this ImTalk talk)
        {
            if (talk?.Contact?.User == null)
            {
                return "";
            }

            return talk.Contact.User.UserName ?? "";
        }
    }
}
