using System;
using Renveto.ZPVIP.DB;

namespace Renveto.ZPVIP.Store
{
    /// <summary>
    /// App-wide key-value store, kept in the public key-value table so values survive restarts.
    /// </summary>
    public class ZPCache
    {
        /// <summary>
        /// Returns null when the key is missing.
        /// </summary>
        public static string Value(string key)
        {
            return DBPublicModelManager.GetInstance().StringValuelForKey(key);
        }

        public static void Insert(string key, string value)
        {
            DBPublicModelManager.GetInstance().SetStringValueForKey(value, key);
        }

        /// <summary>
        /// Returns defaultValue when the key is missing or its text is not a bool.
        /// </summary>
        public static bool BoolValue(string key, bool defaultValue)
        {
            bool result;
            return bool.TryParse(Value(key), out result) ? result : defaultValue;
        }
    }
}
