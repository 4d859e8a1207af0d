/*
 * A lazily created single instance that removes one cached tooltip font file. DeleteSingleFontData
 * creates the tooltip font folder if it is missing, lists its files, and deletes the one whose
 * path equals the folder plus the key plus ".ttf".
 */
using Renveto.IMUILib.Resume.Utils;
using Renveto.ZPVIP.Protocol.ZLog;
using System;
using System.IO;

namespace Renveto.IMUILib.Resume.tooltip.Local
{
    class TooltipLocalData
    {
        private static string TAG = "TooltipLocalData";
        private static readonly object syncLocker = new object();
        private static TooltipLocalData _instance = null;

        private TooltipLocalData()
        {
        }

        /// <summary>
        /// Double-checked locking: the outer test skips the lock once the instance exists, and the
        /// inner test stops two threads that both saw null from each building one.
        /// </summary>
        public static TooltipLocalData Instance()
        {
            if (_instance == null)
            {
                lock (syncLocker)
                {
                    if (_instance == null)
                        _instance = new TooltipLocalData();
                }
            }

            return _instance;
        }

        public bool DeleteSingleFontData(string fontKey)
        {
            try
            {
                if (!Directory.Exists(ZPEncryptConfig.TIP_FONT_PATH))
                {
                    Directory.CreateDirectory(ZPEncryptConfig.TIP_FONT_PATH);
                }
                var pathArray = Directory.GetFiles(ZPEncryptConfig.TIP_FONT_PATH);
                foreach (var path in pathArray)
                {
                    // Directory.GetFiles prefixes each name with the folder exactly as passed, so
                    // this match works only when TIP_FONT_PATH ends with a separator.
                    if (path == ZPEncryptConfig.TIP_FONT_PATH + fontKey + ".ttf")
                    {
                        File.Delete(path);
                    }
                }
                // Returns true even when no file matched, so true means no error occurred, not
                // that a file was deleted.
                return true;
            }
            catch (Exception)
            {
                Renveto.ZPVIP.Protocol.ZLog.Log.Debug("删除单个字体文件失败" + fontKey, TAG);
                return false;
            }

        }
    }
}
