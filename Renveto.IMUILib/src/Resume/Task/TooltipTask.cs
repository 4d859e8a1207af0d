/*
 * Defines the request for per-user tooltip data and the classes its reply is read into.
 * TooltipTask sends the user id and the caller's font key with fixed format and font-type values.
 * Because it is a typed QyImRestTask, it hands back a TooltipNetBean. The reply holds an array of
 * Imdatalist entries, each pairing an Infoshow about a posting with a Resumeshow about a
 * candidate, plus the font key and font URL the server expects to be used. TooltipRemoteData reads
 * only the first entry and these two font values.
 */
using Newtonsoft.Json;
using Renveto.ZPVIP.Protocol.ZLog;
using ZENLELIA.Windows.ServerApi;

namespace Renveto.IMUILib.Resume.Task
{
    /// <summary>
    /// The generic argument is what success handlers receive as content.Data, as TooltipRemoteData
    /// shows.
    /// </summary>
    public class TooltipTask : QyImRestTask<TooltipNetBean>
    {
        public TooltipTask(string cUid, string fontkey)
            : base("https://im.recruit.example/", "resume/getImDataListByCids")
        {
            Param("cUids", cUid).Param("font-key", fontkey).Param("format", "1").Param("font-type", "ttf");
        }
    }

    public class TooltipNetBean
    {
        /// <summary>
        /// One entry per requested user. infoShow and resumeShow can each be null, and
        /// TooltipRemoteData tests both before reading from them.
        /// </summary>
        public class Imdatalist
        {
            /**
             * 发布帖子者，详情
             */
            public Infoshow infoShow { get; set; }
            /**
             * 简历者，详情
             */
            public Resumeshow resumeShow { get; set; }
            /**
             * 用户Uid
             */
            public string cUid { get; set; }
            /**
             * 当前用户是否是VIP 0 否（未开通，已过期），1是
             */
            public bool cVip { get; set; }
            /**
             * 是否有职位名片：0 无，1有
             */
            public bool hasResumeShow { get; set; }
        }

        public class Infoshow
        {
            /**
             * 发布帖子的ID
             */
            public string cUserId { get; set; }
            /**
             * 原始类别ID
             */
            public int originCateID { get; set; }
            /**
             * 贴子ID
             */
            public long infoId { get; set; }
            /**
             * 帖子title
             */
            public string infoTitle { get; set; }
            /**
             * 一级类别名称
             */
            public string cateName { get; set; }
        }

        /// <summary>
        /// Candidate side of an entry. It holds both a numeric age and an ageText.
        /// TooltipRemoteData copies only education, ageText, sex, confusedResumeId, trueName,
        /// hasResume and workYear into a TooltipBean.
        /// </summary>
        public class Resumeshow
        {
            /**
             * 期望地区1,期望地区2
             */
            public string area { get; set; }
            /**
             * 简历教育程度
             */
            public string education { get; set; }
            /**
             * 期望地区
             */
            public string targetArea { get; set; }
            /**
             * 简历性别：男：1，女：0
             */
            public int sex { get; set; }
            /**
             * 简历ID
             */
            public string confusedResumeId { get; set; }
            /**
             * 简历类型：0免费简历，1一周置顶简历， 2 一个月置顶简历， 3三个月置顶简历
             */
            public int type { get; set; }
            /**
             * 简历者的CUid
             */
            public string cUserId { get; set; }
            /**
             * 简历用户的真实姓名
             */
            public string trueName { get; set; }
            /**
             * 简历用户的图片
             */
            public string picUrl { get; set; }
            /**
             * 期望类别ID
             */
            public string targetCateId { get; set; }
            /**
             * 期望职位，1期望职位,2期望职位
             */
            public string targetPosition { get; set; }
            /**
             * 是否有简历
             */
            public bool hasResume { get; set; }
            /**
             * 简历年龄
             */
            public string ageText { get; set; }
            /**
             * 简历性别
             */
            public string sexText { get; set; }
            /**
             * 工作年限
             */
            public string workYear { get; set; }
            /**
             * 简历年龄
             */
            public int age { get; set; }

        }
        /// <summary>
        /// TooltipRemoteData treats an empty array as no data and otherwise reads only index 0.
        /// </summary>
        public Imdatalist[] imDataList { get; set; }
        /**
         * 字体库的key
         */
        public string fontKey { get; set; }
        /**
         * 字体库的url
         */
        public string fontUrl { get; set; }
    }
}
