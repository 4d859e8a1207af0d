using System;
using System.Collections.Specialized;
using System.Web;

namespace Renveto.ZPVIP.Utils
{
    public static class UrlUtils
    {
        public static string UrlEncode(string text)
        {
            return Uri.EscapeDataString(text ?? "");
        }

        public static string UrlDecode(string text)
        {
            return HttpUtility.UrlDecode(text);
        }

        /// <summary>
        /// The decoded parameters of a query string ("?a=1&amp;b=2" or "a=1&amp;b=2").
        /// </summary>
        public static NameValueCollection ParseQuery(string query)
        {
            return HttpUtility.ParseQueryString(query ?? "");
        }
    }
}
