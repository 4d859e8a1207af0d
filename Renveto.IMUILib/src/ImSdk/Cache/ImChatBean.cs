/*
 * Wraps an IM talk so list code can read the other user, the unread count and the update time
 * without calling the SDK directly. Each of these reads falls back to null or zero when the talk
 * is absent. Equality and hashing both go through the wrapped talk, so wrappers around equal talks
 * match in sets and dictionaries. The two fetch methods turn failures into default results. The
 * remark fetch logs the exception and returns the default. The job-name fetch returns an empty
 * string when the referenced job id is missing or not numeric, or when the lookup throws.
 */
namespace Renveto.IMUILib.ImSdk.Cache
{
    using System;
    using System.Threading.Tasks;
    using WChatCPPWarpLib.Bean;
    using WChatSDKLib.IM;
    using Renveto.IMUILib.List.Models;
    using Renveto.IMUILib.position;

    /// <summary>
    /// UI 页面跟 IM 完全无关的话，
    /// IM 从 UI 层移除出去后，
    /// UI 我们就可以复制到别的项目使用啦。
    /// 
    /// 所以在本项目中我们用 ImChatBean 来缓存 ImTalk，
    /// </summary>
    public class ImChatBean
    {
        public ImChatBean(ImTalk talk)
        {
            Talk = talk;
        }

        public ImTalk Talk { get; }

        public ImUser OtherUser
        {
            get { return Talk?.OtherUser; }
        }

        public int UnreadMsgCount
        {
            get { return Talk?.UnreadMsgCount ?? 0; }
        }

        public long TalkUpdateTime
        {
            get { return Talk?.TalkUpdateTime ?? 0; }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ImChatBean))
            {
                return false;
            }

            ImChatBean other = (ImChatBean)obj;
            // object.Equals treats two null talks as equal and one null talk as unequal, which
            // agrees with GetHashCode returning 0 for a null talk.
            return object.Equals(Talk, other.Talk);
        }
        
        public async Task<ImRemark> FetchRemark()
        {
            try
            {
                // Talk is not null-checked here, so a null talk throws inside the try and ends in
                // the default return below.
                return await Talk.FetchRemark();
            }
            catch (Exception e)
            {   
                Console.WriteLine(e);
            }

            return default(ImRemark);
        }

        // 岗位信息id
        public string ReferJobInfoId
        {
            get { return ChatUserInfo.getReferInfoId(Talk?.OtherUser); }
        }

        private string JobName { get; set; }

        /// <summary>
        /// The TaskCompletionSource is resolved on every path before the task is returned, so the
        /// caller always receives a task that has already completed.
        /// </summary>
        public Task<string> FetchJobName()
        {
            TaskCompletionSource<string> tcs = new TaskCompletionSource<string>();

            try
            {
                if (string.IsNullOrEmpty(ReferJobInfoId))
                {
                    tcs.TrySetResult(String.Empty);
                    return tcs.Task;
                }

                if (JobName != null)
                {
                    tcs.TrySetResult(JobName);
                    return tcs.Task;
                }

                // Convert.ToInt64 throws for an id that is not numeric or does not fit in a long,
                // and the catch turns that into an empty result.
                var jobInfoId = Convert.ToInt64(ReferJobInfoId);
                var jobName = PositionDataSource.GetPosition(jobInfoId);
                tcs.TrySetResult(jobName);
            }
            catch (Exception e)
            {
                tcs.TrySetResult(String.Empty);
            }

            return tcs.Task;
        }

        public override int GetHashCode()
        {
            if (Talk == null)
            {
                return 0;
            }

            return Talk.GetHashCode();
        }
    }
}
