/*
 * Defines the request that fetches IM user data for a string of contact uids, and the classes
 * Newtonsoft deserializes the JSON response into by property name. ImInitializer reads
 * data.imDataList from this shape and converts only the entries that carry a resumeShow section.
 */
namespace Renveto.IMUILib.ImSdk.Tasks
{
    using ZENLELIA.Windows.ServerApi;

    public class IMDataListTask : QyImRestTask
    {
        /// <summary>
        /// The service base address and path are fixed here. The uids travel as one cUids
        /// parameter, in whatever joined form the caller passed.
        /// </summary>
        public IMDataListTask(string cUids) : base("https://im-api.example/", "/resume/getImDataListByCids")
        {
            this.Param("cUids", cUids);
        }
    }

    public class IMDataListResponse
    {
        public int code { get; set; }
        /// <summary>
        /// A response without this section deserializes with data null, and the fetcher then treats
        /// the result as a failure.
        /// </summary>
        public Data data { get; set; }
        public string message { get; set; }
    }

    public class Data
    {
        public Imdatalist[] imDataList { get; set; }
    }

    /// <summary>
    /// One user entry. hasResumeShow is a separate flag from whether resumeShow is actually
    /// present, and the fetcher checks only the latter.
    /// </summary>
    public class Imdatalist
    {
        public Infoshow infoShow { get; set; }
        public Resumeshow resumeShow { get; set; }
        public string cUid { get; set; }
        public bool cVip { get; set; }
        public bool hasResumeShow { get; set; }

        //事件 时间戳
        public int msgTime { get; set; }
    }

    public class Infoshow
    {
        public string cUserId { get; set; }
        public int originCateID { get; set; }
        public long infoId { get; set; }
        public string infoTitle { get; set; }
        public string cateName { get; set; }
    }

    public class Resumeshow
    {
        public int sex { get; set; }
        public int type { get; set; }
        public string cUserId { get; set; }
        public string trueName { get; set; }
        public string picUrl { get; set; }
        public bool hasResume { get; set; }
        public int age { get; set; }
        public string area { get; set; }
        public string education { get; set; }
        public string targetArea { get; set; }
        public string confusedResumeId { get; set; }
        public string targetCateId { get; set; }
        public string targetPosition { get; set; }
        public string experCos { get; set; }
        public string ageText { get; set; }
        public string sexText { get; set; }
        public string workYear { get; set; }
    }
}
