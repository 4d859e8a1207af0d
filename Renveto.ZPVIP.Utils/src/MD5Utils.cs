using System;
using System.Security.Cryptography;
using System.Text;

namespace Renveto.ZPVIP.Utils
{
    public static class MD5Utils
    {
        /// <summary>
        /// Lower-case hex MD5 of the UTF-8 text.
        /// </summary>
        public static string GetMD5(string text)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text ?? ""))).ToLowerInvariant();
        }
    }
}
