/*
 * Constants for the logging and trace services: trace batching intervals and counts, upload hosts,
 * settings for an object-storage upload path, and AES keys read from ZpBusiness.
 */
using Renveto.DataServices.Core.Interfaces;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.ZLogDataServices
{
    public class ZLogGlobal
    {
        public const string Index = "1";

        // 埋点的相关常量定义
        public const double TraceImmediateTimerInterval = 5000;
        public const double TraceTimerInterval = 20000;
        public const int TraceImmediateMaxCount = 10;
        public const int TraceMaxCount = 50;
        public const int TraceMinCount = 20;
        public const int TraceMaxTimes = 20;

        public const string TraceDebugUploadHost = "logger-test.example";
        /// <summary>
        /// Unlike the debug host, this one is static rather than const, so it can be changed at
        /// runtime.
        /// </summary>
        public static string TraceReleaseUploadHost = "logger.example";

        /// <summary>
        /// Read from ZpBusiness on each access rather than stored here; LogAesKey works the same
        /// way.
        /// </summary>
        public static string TraceAesKey
        {
            get
            {
                return ZpBusiness.TraceKey;
            }
        }

        #region woss服务, 作为上传日志服务的方案之一

        public const int WosTokenExpire = 300;

        public const string WosFileMsgOs = "3";

        public static string LogAesKey
        {
            get
            {
                return ZpBusiness.LogKey;
            }
        }

        public const string WosTokenHost = @"token.objstore.example";

        public const string WosDebugUploadHost = @"upload-test.objstore.example";
        public const string WosReleaseUploadHost = @"upload.objstore.example";
       
        public const string WosAppId = "YOUR_WOS_APP_ID";
        public const string WosSecretKey = @"YOUR_WOS_SECRET_KEY";
        public const string WosSecretId = @"YOUR_WOS_SECRET_ID";
        public const string WosBucketName = @"zlogzpvip";

        #endregion

    }
}
