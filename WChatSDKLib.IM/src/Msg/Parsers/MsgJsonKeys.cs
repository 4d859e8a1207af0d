/*
 * Collects the JSON field names of IM message payloads, grouped by message kind: text, image,
 * system tip, call, job card, interview and card messages. Several constants share one string
 * value. For example, Url, ImageUrl and Tip_Url are all "url", so a lookup by any of them reads
 * the same field. The group a constant sits in only tells which message kind it is meant for, not
 * a distinct key.
 */
using Newtonsoft.Json;
using WChatSDKLib.IM.Interface;
using WChatSDKLib.IM.Utils;

namespace WChatSDKLib.IM.Msg.Parsers
{
    //消息JSON字段key值
    public static class MsgJsonKeys
    {
        //消息类型
        public const string MsgType = "type";

        /// <summary>
        /// Key of the extra field, kept apart from the type key above.
        /// </summary>
        public const string MsgExtra = "extra";
        //文本消息key
        public const string TextMsg = "msg";
        //URL消息KEY
        public const string Url = "url";

        //图像类型消息key 值
        public const string ImageUrl = "url";

        //image width
        public const string ImageW = "image_width";

        //image height
        public const string ImageH = "image_height";

        //文本类型 如果存在这个KEY，那么就可以解析出相关的JSON 数据
        public const string TextInfo = "zcmclient";

        //是否是AIHR主动建立的消息
        public const string TextAIHR = "isaihrautoack";

        //tip类型消息， 系统Tip提示
        public const string Tip = "text";

        //系统Tip富文本格式化
        public const string Tip_Richtext_format = "richtext_format";

        //系统Tip富文本信息
        public const string Tip_Richtext = "richtext";

        //系统Tip格式化
        public const string Tip_Format = "format";

        //会话消息可接入消息不处理动作Code
        public const string Tip_Action_code = "action_code";

        //链接关键词（文本）
        public const string Tip_Linktext = "linktext";


        //链接URL
        public const string Tip_Url = "url";


        //系统字体颜色
        public const string Tip_Color = "color";

        //系统字体样式
        public const string Tip_Bold = "bold";

        /// <summary>
        /// Holds the same "extend" value as Call_Extend, so the payload that carries it decides
        /// what it means.
        /// </summary>
        public const string Tip_Extend = "extend";

        //呼叫来源用户id
        public const string CallId = "sender_id";

        //呼叫来源用户source
        public const string CallSource = "sender_source";

        //呼叫来源用户名称
        public const string CallName = "sender_name";

        //呼叫来源用户头像url
        public const string CallUrl = "sender_url";


        //用来过滤属于那个会话to_id + to_source = 自己的客服或者用户ID
        public const string Call_To_Id = "to_id";

        //用来过滤属于那个会话to_id + to_source = 自己的客服或者用户source
        public const string Call_To_Source = "to_source";

        /// <summary>
        /// Key of the kf_id field in call payloads, paired with Call_Kf_source below.
        /// </summary>
        public const string Call_Kf_id = "kf_id";

        public const string Call_Kf_source = "kf_source";

        /// <summary>
        /// Key of the cmd_id field in call payloads.
        /// </summary>
        public const string Call_Cmd_id = "cmd_id";

        //房间ID
        public const string Call_Room_id = "room_id";

        //房间创建时间
        public const string Call_Create_time = "create_time";

        //呼叫类型，呼叫客服还是呼叫用户
        public const string Call_Type = "call_type";

        //扩展字段
        public const string Call_Extend = "extend";

        /// <summary>
        /// Key of the mixed field in call payloads.
        /// </summary>
        public const string Call_Mixed = "mixed";


        //视频通话外显
        public const string Video_Content = "video_content";

        //视频通话提示文案
        public const string Custom_Tip = "custom_tip";

        //视频通话提示富文本
        public const string Custom_Tip_Rich = "custom_tip_rich";

        //浏览岗位xml数据
        public const string CardXml = "xml_data";

        /// <summary>
        /// Job card keys. JobMsg holds the same "msg" value as TextMsg, and the short keys below
        /// must be matched exactly as written.
        /// </summary>
        public const string JobMsg = "msg";
        public const string JobZhaopin = "zhaopin";
        public const string JobContent = "content";
        public const string CardName = "cardname";
        public const string JobName = "c";
        public const string JobSalary = "x";
      
        /// <summary>
        /// Unlike the abbreviated job keys around it, the company key is spelled out in full.
        /// </summary>
        public const string JobCompany = "company";
        public const string JobAddress = "dis";

     
        /// <summary>
        /// Welfare and link keys for job cards, which are also terse names.
        /// </summary>
        public const string JobWelfare = "fl";
        public const string JobUrl = "l";

        /// <summary>
        /// Interview keys. InterviewJobName maps to the catename field, not to a name field.
        /// </summary>
        public const string InterviewList = "interview";
        public const string InterviewTime = "time";
        public const string InterviewJobName = "catename";

        //卡片消息，标题
        public const string card_title = "card_title";

        //卡片消息，卡片链接
        public const string card_action_pc_url = "card_action_pc_url";

        //卡片价格
        public const string card_price = "card_price";

        //卡片来源
        public const string card_source = "card_source";
        //卡片标签
        public const string card_labels = "card_labels";
    }
}
