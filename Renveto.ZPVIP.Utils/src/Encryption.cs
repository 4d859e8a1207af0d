using System;
using System.Security.Cryptography;
using System.Text;

namespace Renveto.ZPVIP.Utils
{
    /// <summary>
    /// AES-256-CBC of UTF-8 text, Base64 out; the key is the SHA-256 of the key string, the IV its MD5.
    /// </summary>
    public static class Encryption
    {
        private static Aes Create(string key)
        {
            var aes = Aes.Create();
            var keyBytes = Encoding.UTF8.GetBytes(key);
            aes.Key = SHA256.HashData(keyBytes);
            aes.IV = MD5.HashData(keyBytes);
            return aes;
        }

        public static string AesEncrypt(string plain, string key)
        {
            using (var aes = Create(key))
            {
                return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV));
            }
        }

        public static string AesDecrypt(string cipher, string key)
        {
            using (var aes = Create(key))
            {
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipher), aes.IV));
            }
        }
    }
}
