using System.Collections.Generic;
using System.Linq;
using WChatCPPWarpLib.Bean;
using WChatCPPWarpLib.PBBean;

namespace WChatSDKLib.IM
{
    /// <summary>
    /// 联系人: 用户资料和备注
    /// </summary>
    public class ImContact
    {
        public ImContactUser User { get; }

        public ImRemark Remark { get; }

        private ImContact(Contact buf)
        {
            User = new ImContactUser(buf.UserId.ToStringUtf8(), buf.UserSource, buf.UserName.ToStringUtf8(),
                buf.Avatar.ToStringUtf8());
            Remark = new ImRemark
            {
                RemarkName = buf.RemarkName.ToStringUtf8(),
                RemarkJson = buf.RemarkInfo.ToStringUtf8()
            };
        }

        public static ImContact From(Contact buf)
            => buf == null ? null : new ImContact(buf);

        public static List<ImContact> FromList(ContactList list)
            => list?.Contacts?.Select(From).ToList();
    }

    /// <summary>
    /// 联系人的用户: 在ImUser上带昵称和头像
    /// </summary>
    public class ImContactUser : ImUser
    {
        public string UserName { get; }

        public string Avatar { get; }

        public ImContactUser(string id, int source, string userName, string avatar) : base(id, source)
        {
            UserName = userName;
            Avatar = avatar;
        }
    }
}
