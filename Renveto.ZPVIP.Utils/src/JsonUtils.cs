using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Renveto.ZPVIP.Utils
{
    public static class JsonUtils
    {
        public static string ToJson(this object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// default(T) where the text is not JSON of that type.
        /// </summary>
        public static T ToObject<T>(string json)
        {
            return ToObject<T>(typeof(T), json);
        }

        public static T ToObject<T>(Type type, string json)
        {
            try
            {
                return (T)JsonConvert.DeserializeObject(json, type);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// null where the text is not a JSON object.
        /// </summary>
        public static JObject ToJsonObject(this string json)
        {
            try
            {
                return JObject.Parse(json);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string OptString(this JObject obj, string key, string defValue = "")
        {
            return obj != null && obj.ContainsKey(key) ? obj[key].ToString() : defValue;
        }

        public static int OptInt(this JObject obj, string key, int defValue = 0)
        {
            return obj != null && obj.ContainsKey(key) && int.TryParse(obj[key].ToString(), out int result) ? result : defValue;
        }

        public static long OptLong(this JObject obj, string key, long defValue = 0)
        {
            return obj != null && obj.ContainsKey(key) && long.TryParse(obj[key].ToString(), out long result) ? result : defValue;
        }

        public static bool OptBool(this JObject obj, string key, bool defValue = false)
        {
            return obj != null && obj.ContainsKey(key) && bool.TryParse(obj[key].ToString(), out bool result) ? result : defValue;
        }

        public static JObject OptJObject(this JObject obj, string key, JObject defValue = null)
        {
            return obj != null && obj[key] is JObject value ? value : defValue;
        }
    }
}
