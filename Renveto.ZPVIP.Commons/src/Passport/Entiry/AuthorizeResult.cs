/*
 * Holds an authorization reply (code, URL and message) read from a JSON object.
 */
using Newtonsoft.Json.Linq;
using System;

namespace Renveto.ZPVIP.Commons.Passport.Entiry
{
    public class AuthorizeResult
    {
        public int Code { get; set; }
        public string Url { get; set; }
        public string Msg { get; set; }

        /// <summary>
        /// Returns null for a null object, and missing keys default to code -1 and empty strings.
        /// If a value fails to cast, the error is written to the console and the partly filled
        /// result is still returned. Fields from the failing one on keep their type defaults (0 or
        /// null).
        /// </summary>
        public static AuthorizeResult Convert(JObject obj)
        {
            if (obj == null)
            {
                return null;
            }
            AuthorizeResult result = new AuthorizeResult();

            try
            {
                result.Code = obj.ContainsKey("code") ? (int)obj["code"] : -1;
                result.Url = obj.ContainsKey("url") ? (string)obj["url"] : "";
                result.Msg = obj.ContainsKey("msg") ? (string)obj["msg"] : "";
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }

            return result;
        }

    }
}
