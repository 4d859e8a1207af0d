/*
 * Helpers for the log services: the log file directory under local app data, and the user ID to
 * stamp on logs.
 */
using System;
using System.IO;
using Renveto.ZPVIP.Commons.Passport;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.ZLogDataServices
{
    public class ZLogUtils
    {
        /// <summary>
        /// 获取日志文件路径
        /// %LocalAppData%\Renveto\ZENLELIA\ZLogFile
        /// </summary>
        /// <returns></returns>
        public static string LogFileDirectoryPath()
        {
            return Path.Combine(FolderHelper.AppDataLocal, "Renveto", "ZENLELIA", "ZLogFile");
        }

        /// <summary>
        /// 获取uid, 如果是未登录, 则获取的是上一次的uid
        /// </summary>
        /// <returns></returns>
        public static string GetUIDOrLastUID()
        {
            // A UID of "101" is treated as not logged in and falls back to LastUID; any other UID
            // is returned as is.
            if(!UserManager.Passport.UID.Equals("101"))
            {
                return UserManager.Passport.UID;
            }

            return UserManager.LastUID;
        }

    }
}
