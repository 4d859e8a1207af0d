using System;
using Renveto.ZPVIP.DB;

namespace Renveto.ZPVIP.Store
{
    /// <summary>
    /// Opens and closes the store behind ZPCache.
    /// </summary>
    public class ZPStore
    {
        public static string ApplicationName { get; set; }

        /// <summary>
        /// Creates the public database file and its key-value table if they are missing.
        /// </summary>
        public static void EnsureInitialized()
        {
            DBPublicModelManager.GetInstance();
        }

        /// <summary>
        /// Nothing is left to flush: every Insert is written to the database file at once.
        /// </summary>
        public static void Shutdown()
        {
        }
    }
}
