using Newtonsoft.Json.Linq;
using WChatCPPWarpLib.Bean;
using WChatSDKLib.IM.Utils;

namespace WChatSDKLib.IM {
    /// <summary>
    /// 草稿内容类型
    /// </summary>
    public enum DraftContntType {
        Text = 1,
    }

    /// <summary>
    /// 会话草稿: 类型、内容和更新时间，以JSON字符串存在会话里
    /// </summary>
    public class ImDraft {
        public int Type { get; set; }

        /// <summary>
        /// Null when the draft is empty.
        /// </summary>
        public IDraftContent Content { get; set; }

        public long UpdateTime { get; set; }

        public static ImDraft BuildTextDraft(string text) {
            return new ImDraft {
                Type = (int)DraftContntType.Text,
                Content = new DraftContentText { Text = text },
                UpdateTime = TimeUtils.CurrentTimeMillis()
            };
        }

        /// <summary>
        /// An empty content is not written, so it reads back as a draft without content.
        /// </summary>
        public string ToJsonStr() {
            var json = new JObject {
                { "type", Type },
                { "update_time", UpdateTime }
            };
            if (Content != null && !Content.IsEmpty()) {
                json.Add("content", Content.ToJsonStr());
            }

            return json.ToString();
        }

        /// <summary>
        /// An empty or unreadable string gives an empty draft, never null.
        /// </summary>
        public static ImDraft FromJsonStr(string json) {
            var draft = new ImDraft();
            if (string.IsNullOrEmpty(json)) {
                return draft;
            }

            try {
                var obj = JObject.Parse(json);
                draft.Type = obj.OptInt("type");
                draft.UpdateTime = obj.OptLong("update_time");
                var content = obj.OptString("content", null);
                if (content != null && draft.Type == (int)DraftContntType.Text) {
                    var text = new DraftContentText();
                    text.FromJsonStr(content);
                    draft.Content = text;
                }
            } catch (System.Exception e) {
                ImLog.E(e, "ImDraft FromJsonStr");
            }

            return draft;
        }
    }

    public class DraftContentText : IDraftContent {
        public string Text { get; set; }

        public void FromJsonStr(string json) {
            Text = JObject.Parse(json).OptString("text", "");
        }

        public string ToJsonStr() {
            return new JObject { { "text", Text } }.ToString();
        }

        public bool IsEmpty() {
            return string.IsNullOrEmpty(Text);
        }

        public string DisplayDesc() {
            return Text;
        }
    }
}
