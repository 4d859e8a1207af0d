/*
 * Extension methods that read optional values from a Newtonsoft JObject by key. They return a
 * default when the key is absent or the value can't be read as the wanted type. Scalar readers
 * turn the token into text and parse it, while the object and list readers cast it. Exceptions
 * caught in the try blocks are written to the console, not rethrown.
 */
using Newtonsoft.Json.Linq;
using System;

namespace WChatCPPWarpLib.Bean
{
    public static class JsonHelper
    {
        public static string OptString(this JObject obj, string key, string defValue = "")
        {
            if (obj.ContainsKey(key))
            {
                // Any token type is accepted here, so a nested object or array comes back as its
                // JSON text.
                return obj[key].ToString();
            }
            return defValue;
        }

        public static bool OptBool(this JObject obj, string key)
        {
            if (obj.ContainsKey(key))
            {
                // Parsing works on text, so both a JSON true and the string "True" succeed.
                // Anything unparsable gives false, with no caller default.
                if (bool.TryParse(obj[key].ToString(), out bool result))
                {
                    return result;
                }
            }
            return false;
        }

        public static int OptInt(this JObject obj, string key, int defValue = 0)
        {
            try
            {
                if (obj.ContainsKey(key))
                {
                    // Example: a value of 12.5 fails int parsing and returns defValue rather than
                    // being truncated to 12.
                    if (int.TryParse(obj[key].ToString(), out int result))
                    {
                        return result;
                    }
                    else
                    {
                        return defValue;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return defValue;
        }

        public static long OptLong(this JObject obj, string key, long defValue = 0)
        {
            try
            {
                if (obj.ContainsKey(key))
                {
                    if (long.TryParse(obj[key].ToString(), out long result))
                    {
                        return result;
                    }
                    else
                    {
                        return defValue;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return defValue;
        }

        public static JObject OptJObject(this JObject obj, string key, JObject defValue = null)
        {
            try
            {
                if (obj.ContainsKey(key))
                {
                    // If the key holds a non-object such as an array or a string, the cast throws.
                    // The exception is logged and defValue returned.
                    return (JObject)obj[key];
                }
            }
            catch(Exception e)
            {
                Console.WriteLine(e);
            }
            return defValue;
        }


        public static JArray OptList(this JObject obj, string key, JArray defValue = null)
        {
            try
            {
                if (obj.ContainsKey(key))
                {
                    // As in OptJObject, a token that is not an array is logged and defValue
                    // returned.
                    return (JArray)obj[key];
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return defValue;
        }
    }
}
