/*
 * Holds one font library reply: the key, the serialization type, the Base64 content and, once
 * saved, the local file path. Newtonsoft reads the two private fields marked with JsonProperty
 * under their hyphenated names. content and pddPath carry no attribute, so they are reached only
 * through the public Content and PddPath properties.
 */
using Newtonsoft.Json;

namespace Renveto.IMUILib.Resume.tooltip.Remote
{
    public class FontBean
    {
        /// <summary>
        /// 字体库FontKey
        /// </summary>
        [JsonProperty(PropertyName = "font-key")]
        private string fontKey;
        /// <summary>
        /// 序列化类型
        /// </summary>
        [JsonProperty(PropertyName = "serialize-type")]
        private string serializeType;
        /// <summary>
        /// Base64编码的字体库内容
        /// </summary>
        private string content;

        // 字体库地址
        private string pddPath;

        public string FontKey
        {
            get { return fontKey; }
            set { fontKey = value; }
        }

        public string SerializeType
        {
            get { return serializeType; }
            set { serializeType = value; }
        }

        public string Content
        {
            get { return content; }
            set { content = value; }
        }

        public string PddPath
        {
            get { return pddPath; }
            set { pddPath = value; }
        }
    }
}
