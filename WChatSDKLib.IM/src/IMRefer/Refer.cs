/*
 * Refer data that a business caller attaches to a chat, along with the FlowSource channel
 * parameters that come with it. defaultReferData builds a Refer with source 2, empty strings and
 * the app's default FlowSource.
 */
using WChatSDKLib.IM.IMRefer;

// 申明业务方refer数据

namespace WChatSDKLib.IM.IMRefer
{
    public class Refer
    {
        public static Refer defaultReferData()
        {
            Refer ri = new Refer();
            // Source 2 matches the fallback source that IMReferManager uses for a null user.
            ri.source = 2;
            ri.id = "";
            ri.title = "";
            ri.url = "";
            ri.rootcateid = "";
            ri.cateid = "";
            ri.transfer_info = "";
            ri.cate_extra = "";
            ri.role = "";
            ri.scene = "";
            ri.cityid = "";
            ri.flow_source = FlowSource.defaultReferData();
            return ri;
        }

        // 从来源可以获取 sid
        public int source { get; set; }

        // 职场帖子id 或其他
        public string id { get; set; }

        // 聊天主题
        public string title { get; set; }

        // 聊天进入页面的链接
        public string url { get; set; }

        // 一级行业信息, 如职场行业Id
        public string rootcateid { get; set; }

        // cateId, 平台行业类目
        public string cateid { get; set; }

        public string transfer_info { get; set; }

        // 埋点额外信息 JSON格式
        public string cate_extra { get; set; }

        // 职场角色
        public string role { get; set; }

        // 场景参数, 都有 0 企业 1 猎头 2 个人 100 hunter
        public string scene { get; set; }

        // cityId 当前城市Id (非招聘需要使用)
        public string cityid { get; set; }

        /// <summary>
        /// Filled from FlowSource.defaultReferData both in defaultReferData and when stored content
        /// is parsed, never from the content itself.
        /// </summary>
        public FlowSource flow_source { get; set; }
    }

    /// <summary>
    /// 流量来源的一些渠道参数
    /// </summary>
    public class FlowSource
    {
        public static FlowSource defaultReferData()
        {
            // Reads ImSdkMgr.Instance.AppContext, so building any default Refer depends on that
            // context being set up.
            return ImSdkMgr.Instance.AppContext.getDefaultFlowSource();
        }

        // 渠道Id, 关联埋点规范定义、由业务方传入
        public string channel_id { get; set; }

        // 业务方产品线Id, (用于区分一个业务方有多个产品线)、由业务方传入
        public string product_id { get; set; }

        // 设备的IMEI
        public string IMEI { get; set; }

        // 设备IMEI附属信息
        public string IMEI_extend { get; set; }
    }
}
