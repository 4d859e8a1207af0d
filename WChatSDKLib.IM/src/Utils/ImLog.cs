/*
 * Static logging front end that prefixes every tag with IMSDK and forwards to a replaceable
 * IImLogger. When no logger has been set, or null is set, output goes to the built-in default,
 * which writes each line to both Trace and Console.
 */
using System;
using System.Diagnostics;

namespace WChatSDKLib.IM.Utils
{
    public static class ImLog
    {
        private const string Tag = "IMSDK";
        private static IImLogger _logger;

        private static string GetRealTag(string tag)
        {
            // An empty tag becomes plain IMSDK; ImSdkMgr becomes IMSDK_ImSdkMgr.
            if (string.IsNullOrEmpty(tag))
                return Tag;

            return $"{Tag}_{tag}";
        }

        public static void E(string msg, string tag = "")
        {
            Logger.E(msg, GetRealTag(tag));
        }

        /// <summary>
        /// 仅控制台
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="tag"></param>
        public static void EN(string msg, string tag = "")
        {
            Logger.E(msg, GetRealTag(tag), true);
        }

        public static void E(Exception err, string msg = null, string tag = "")
        {
            // A null exception logs only msg; otherwise a non-empty msg is joined to the exception
            // text with #>>>.
            string error = err != null
                ? (!string.IsNullOrEmpty(msg) ? (msg + "#>>>" + err.ToString()) : err.ToString()) : msg;

            Logger.E(error, GetRealTag(tag));
        }

        public static void D(string msg, string tag = "")
        {
            Logger.D(msg, GetRealTag(tag));
        }

        /// <summary>
        /// 仅控制台
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="tag"></param>
        public static void DN(string msg, string tag = "")
        {
            Logger.D(msg, GetRealTag(tag), true);
        }

        public static IImLogger Logger
        {
            get => _logger ?? DefImLogger.Def;
            set => _logger = value;
        }

        class DefImLogger : IImLogger
        {
            public static readonly DefImLogger Def = new DefImLogger();
            /// <summary>
            /// The default logger ignores onlyConsole, so EN and DN still reach Trace here.
            /// </summary>
            public void E(string msg, string tag = "", bool onlyConsole = false)
            {
                PrintLog("E", msg, tag);
            }

            public void D(string msg, string tag = "", bool onlyConsole = false)
            {
                PrintLog("D", msg, tag);
            }

            private static void PrintLog(string pri, string msg, string tag = "")
            {
                var log = string.IsNullOrEmpty(msg) ? "empty msg!!!" : msg;
                // The tag already carries the prefix, so a line looks like
                // [IMSDK][D][IMSDK_ImSdkMgr][text].
                var msgLog = $"[{Tag}][{pri}][{tag}][{log}]";
                Trace.WriteLine(msgLog);
                Console.WriteLine(msgLog);
            }
        }
    }
}
