/*
 * Turns a native Talk buffer, one chat session, into a read-only view whose properties are filled
 * once in the constructor. Byte-string fields are decoded as UTF-8, and numeric flags become true
 * when greater than zero. Nested contact, draft and last-message data go through their own
 * factories. FromList maps a whole TalkList, and FetchRemark turns the contact API's callback into
 * a Task.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WChatCPPWarpLib;
using WChatCPPWarpLib.Bean;
using WChatCPPWarpLib.PBBean;
using Newtonsoft.Json;
using static WChatCPPWarpLib.Define;

namespace WChatSDKLib.IM
{
    public class ImTalk
    {
        /// <summary>
        /// talk id
        /// </summary>
        public string TalkId { get; }

        /// <summary>
        /// talk类型
        /// </summary>
        public TalkType TalkType { get; }

        /// <summary>
        /// 对方用户
        /// </summary>
        public ImUser OtherUser { get; }

        /// <summary>
        /// 联系人是否准备
        /// </summary>
        public bool ContactInfoReady { get; }

        /// <summary>
        /// 聊天成员
        /// </summary>
        public ImContact Contact { get; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public long CreateTime { get; }

        /// <summary>
        /// 会话更新时间
        /// </summary>
        public long TalkUpdateTime { get; }

        /// <summary>
        /// 排序时间
        /// </summary>
        public long TalkSortTime { get; }

        /// <summary>
        /// 草稿
        /// </summary>
        public ImDraft Draft { get; }

        /// <summary>
        /// 最后一条消息
        /// </summary>
        public long LastMsgId { get; }

        /// <summary>
        /// 消息
        /// </summary>
        public Msg.ImMessage LastMsg { get; }

        /// <summary>
        /// 未读的伪数量
        /// </summary>
        public long FakeUnreadCount { get; }

        /// <summary>
        /// 是否已置顶
        /// </summary>
        public bool Top { get; }

        /// <summary>
        /// 是否已删除
        /// </summary>
        public bool IsDeleted { get; }

        /// <summary>
        /// 未读消息数
        /// </summary>
        public int UnreadMsgCount { get; }

        /// <summary>
        /// 上次读消息ID
        /// </summary>
        public long LastShowedMsgId { get; }

        /// <summary>
        /// 对方上次读消息ID
        /// </summary>
        public long OtherLastShowedMsgId { get; }

        /// <summary>
        /// 对方上次新消息数量
        /// </summary>
        public long OtherShowedCount { get; }

        /// <summary>
        /// 本地会话ID
        /// </summary>
        public long TalkLocalId { get; }

        /// <summary>
        /// Assumes buf is non-null; From is the entry point that tolerates null.
        /// </summary>
        public ImTalk(Talk buf)
        {
            TalkId = buf.TalkId.ToStringUtf8();
            TalkType = TalkTypeHelper.From(buf.TalkType);
            // Contact stays null unless the buffer reports contact info as ready, so callers
            // should test ContactInfoReady before reading it.
            ContactInfoReady = buf.ContactInfoReady > 0;
            if (ContactInfoReady)
            {
                Contact = ImContact.From(buf.Contact);
            }
            Draft = ImDraft.FromJsonStr(buf.Draft.ToStringUtf8());
            Top = buf.Top > 0;
            CreateTime = buf.CreateTime;
            IsDeleted = buf.IsDeleted > 0;
            // OtherUser is always created here, with only id and source filled; the other two
            // ImUser arguments are null.
            OtherUser = new ImUser(buf.OtherId.ToStringUtf8(), buf.OtherSource, null, null);
            FakeUnreadCount = buf.FakeUnreadCount;
            LastMsgId = buf.LastMsgId;
            OtherShowedCount = buf.OtherShowedCount;
            TalkLocalId = buf.TalkLocalId;
            TalkSortTime = (long)buf.TalkSortTime;
            TalkUpdateTime = (long)buf.TalkUpdateTime;
            UnreadMsgCount = (int)buf.UnreadMsgCount;
            LastShowedMsgId = buf.LastShowedMsgId;
            OtherLastShowedMsgId = buf.OtherLastShowedMsgId;
            // LastMsg stays null when the buffer has no last message, and also when TalkLocalId is
            // -1 even if a message is present.
            if (TalkLocalId != -1 && buf.LastMsg != null)
            {
                LastMsg = Msg.ImMessage.Convert(buf.LastMsg);
            }
        }

        public static ImTalk From(Talk buf)
            => buf == null ? null : new ImTalk(buf);

        /// <summary>
        /// Gives null, not an empty list, when list or its Talks is null.
        /// </summary>
        public static List<ImTalk> FromList(TalkList list)
            => list?.Talks?.Select(From).ToList();

        /// <summary>
        /// True when OtherUser is missing or its own id check reports it invalid.
        /// </summary>
        public bool CheckInvalid()
            => OtherUser == null || OtherUser.CheckIdInvalid();

        /// <summary>
        /// 获取对方的备注
        /// </summary>
        public Task<ImRemark> FetchRemark()
        {
            // The callback's code is ignored and its remark becomes the result, and TrySetResult
            // makes a second callback harmless. If the contact API never calls back, the task
            // never completes. Before ImSdkMgr.Init, the Contact property throws right here
            // instead of faulting the task.
            var tcs = new TaskCompletionSource<ImRemark>();
            ImSdkMgr.Instance.Contact.FetchTargetRemark(OtherUser, (code, remark) => tcs.TrySetResult(remark));
            return tcs.Task;
        }

        public override string ToString()
        {
            // Serializes every public property with Newtonsoft defaults, including the nested
            // contact, draft and last message.
            return JsonConvert.SerializeObject(this);
        }
    }
}
