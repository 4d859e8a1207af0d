/*
 * Lazily created singleton that removes one cached resume font file, named by its font key plus
 * ".ttf", from the resume font folder.
 */
using System;
using System.IO;

using Renveto.ZPVIP.Protocol;
using ZLog = Renveto.ZPVIP.Protocol.ZLog;


namespace Renveto.IMUILib.Resume.Resume.Local
{
    using Renveto.IMUILib.Resume.Utils;

    using Renveto.ZPVIP.DB;

    internal class ResumeLocalData
    {
        private static string TAG = "ResumeLocalData";
        private static ResumeLocalData _instance = null;
        private static readonly object syncLocker = new object();

        private ResumeLocalData()
        {
        }

        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the instance exists, and
        /// the inner test stops two threads that both passed the outer test from each creating one.
        /// </summary>
        public static ResumeLocalData Instance()
        {
            if (_instance == null)
            {
                lock (syncLocker)
                {
                    if (_instance == null)
                    {
                        _instance = new ResumeLocalData();
                    }
                }
            }
            return _instance;
        }

        /// <summary>
        /// 清除字体文件
        /// </summary>
        /// <param name="fontKey"></param>
        /// <returns></returns>
        public Boolean DeleteSingleFontData(string fontKey)
        {
            ZLog.Log.Debug("删除单个字体文件：" + fontKey, TAG);
            try
            {
                // Creating the folder first means a missing folder gives an empty listing and a
                // true result, not an exception from GetFiles and a false one.
                if (!Directory.Exists(ZPEncryptConfig.RESUME_FONT_PATH))
                {
                    Directory.CreateDirectory(ZPEncryptConfig.RESUME_FONT_PATH);
                }
                string[] filePaths = Directory.GetFiles(ZPEncryptConfig.RESUME_FONT_PATH);
                foreach (string filePath in filePaths)
                {
                    // Exact string match, so RESUME_FONT_PATH must be written the same way
                    // GetFiles returns paths; key "abc" matches RESUME_FONT_PATH + "abc.ttf". The
                    // method returns true whether or not a file matched.
                    if (filePath == (ZPEncryptConfig.RESUME_FONT_PATH + fontKey + ".ttf"))
                    {
                        File.Delete(filePath);
                        ZLog.Log.Debug("删除单个字体文件成功：" + fontKey, TAG);
                    }
                }
                return true;
            }
            catch (System.Exception)
            {
                ZLog.Log.Debug("删除单个字体文件失败" + fontKey, TAG);
                return false;
            }
        }
    }
}
