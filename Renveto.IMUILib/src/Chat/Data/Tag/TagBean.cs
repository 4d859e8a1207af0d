/*
 * Defines four candidate tags as id and display-text pairs and converts a tag to and from the JSON
 * held in an ImRemark's RemarkJson. Create maps a known id to its text and returns null for any
 * other id. GetTagList builds one shared list on first use, in the order interview, pending,
 * need-chat, unfit. BuildRemark writes the tag id under a single JSON key, and ParserFromRemark
 * reads that key back through Create. Errors while building or parsing are printed to the console
 * and yield null.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using Renveto.IMUILib.Chat.Data.Tag.Task;
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.Utils;
using WChatSDKLib.IM;

namespace Renveto.IMUILib.Chat.Data.Tag
{
    class TagBean
    {
        /// <summary>
        /// Ids are not in list order: need-chat is "5" and unfit is "3", so ordering comes from
        /// GetTagList, not from id values.
        /// </summary>
        public const string IdInterview = "1";
        public const string IdPending = "2";
        public const string IdNeedChat = "5";
        public const string IdUnfit = "3";

        public const string DescInterview = "可面试";
        public const string DescPending = "待定";
        public const string DescNeedChat = "待沟通";
        public const string DescUnfit = "不合适";

        /// <summary>
        /// Built on the first GetTagList call and reused afterwards, so every caller gets the same
        /// list instance.
        /// </summary>
        private static List<TagBean> tagList;

        private string tagId;
        private string tagData;

        const string TAG_KEY = "zpQyImTag";

        private TagBean(string tagId, string tagData)
        {
            TagId = tagId;
            TagData = tagData;
        }

        public static List<TagBean> GetTagList()
        {
            if (tagList == null)
            {
                tagList = new List<TagBean>();
                tagList.Add(Create(IdInterview));
                tagList.Add(Create(IdPending));
                tagList.Add(Create(IdNeedChat));
                tagList.Add(Create(IdUnfit));
            }
            return tagList;
        }

        /// <summary>
        /// Example: Create("3") gives a tag whose TagData is DescUnfit, while an id such as "4"
        /// matches no case and returns null.
        /// </summary>
        public static TagBean Create(string id)
        {
            string desc = null;
            switch (id)
            {
                case IdInterview:
                    desc = DescInterview;
                    break;
                case IdPending:
                    desc = DescPending;
                    break;
                case IdUnfit:
                    desc = DescUnfit;
                    break;
                case IdNeedChat:
                    desc = DescNeedChat;
                    break;
            }
            if (desc == null)
            {
                return null;
            }

            return new TagBean(id, desc);
        }

        public string TagId { get => tagId; set => tagId = value; }
        public string TagData { get => tagData; set => tagData = value; }


        /// <summary>
        /// Example: a tag with TagId "2" yields a remark whose RemarkJson is an object with the
        /// single property TAG_KEY set to "2".
        /// </summary>
        public ImRemark BuildRemark()
        {
            try
            {
                JObject dataContainer = new JObject();
                dataContainer.Add(TAG_KEY, TagId);

                ImRemark remark = new ImRemark();
                remark.RemarkJson = dataContainer.ToString();
                return remark;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return null;
        }

        /// <summary>
        /// Returns null without parsing for a null remark or empty JSON, null when the key is
        /// absent, and null for an unknown id via Create.
        /// </summary>
        public static TagBean ParserFromRemark(ImRemark remark)
        {
            if (remark == null || string.IsNullOrEmpty(remark.RemarkJson)) return null;
            try
            {
                JObject dataContainer = JsonUtils.ToJsonObject(remark.RemarkJson);
                if (!dataContainer.ContainsKey(TAG_KEY)) return null;

                return Create((string)dataContainer[TAG_KEY]);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return null;
        }
    }
}
