/*
 * Static helpers for font files and strings. They build and test a font path made of a root folder
 * plus a key plus ".ttf", copy a saved font into a second folder, and turn escape sequences inside
 * a string into characters.
 */
using Renveto.ZPVIP.Protocol.ZLog;
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Renveto.IMUILib.Resume.Utils
{
    class ZPEncryptUtil
    {
        private const string TAG = "ZPEncryptUtil";

        /// <summary>
        /// Concatenates without adding a separator, so rootPath must already end with one.
        /// </summary>
        public static bool FontIsExist(string fontKey, string rootPath)
        {
            var fontPath = rootPath + fontKey + ".ttf";
            Renveto.ZPVIP.Protocol.ZLog.Log.DebugN("：fontPath：" + fontPath, TAG);
            return File.Exists(fontPath);
        }

        /// <summary>
        /// Returns true when the source exists, whether it copied or found the target already
        /// there, and an existing target is kept, not overwritten. Returns false when the source is
        /// missing or an IOException occurs.
        /// </summary>
        public static Boolean CopyFontLib(string sourcePath, string targetPath)
        {
            try
            {
                if (File.Exists(sourcePath))
                {
                    FileInfo file = new FileInfo(sourcePath);
                    FileInfo newFile = new FileInfo(targetPath);
                    if (!File.Exists(targetPath))
                    {
                        file.CopyTo(targetPath);
                    }
                    Renveto.ZPVIP.Protocol.ZLog.Log.Debug("复制字体文件成功：", TAG);
                    return true;
                }
            }
            catch (IOException ioException)
            {
                Renveto.ZPVIP.Protocol.ZLog.Log.Debug("复制字体文件失败：" + ioException, TAG);
                return false;
            }
            return false;
        }

        public static string JointFontPath(string fontKey, string rootPath)
        {
            return rootPath + fontKey + ".ttf";
        }

        public static string EscapeString(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return "";
            }
            try
            {
                return Regex.Unescape(Regex.Escape(str).Replace("\\\\", "\\"));
            }
            catch (Exception)
            {
                return str;
            }
        }
    }
}
