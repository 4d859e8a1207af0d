/*
 * Holds the update settings. Static members give fixed names and temp-folder paths shared across
 * the updater, and instance members describe one available update. The folder properties compute
 * their path once and recreate the directory on each read if it is missing. A creation failure is
 * ignored, so a caller can receive a path that does not exist.
 */
using System;
using System.IO;

namespace Renveto.ZPVIP.AutoUpdate
{
    public class UpdateConfig
    {
        public static string MainName = "zenlelia";
        public static string MainAppName = "招才猫";
        public static string UpdateName = "Renveto.UpdateClient";
        public static string MainAppId = "{97A2D35E-C32E-4147-A89B-7404E73F908C}";
        /// <summary>
        /// This is the folder the running application was loaded from, which is not necessarily
        /// where its executable lives.
        /// </summary>
        public static string MainFile = AppDomain.CurrentDomain.BaseDirectory;
        public static string UpdateCache = Path.Combine(Path.GetTempPath(), "vendor.zenlelia\\");

        public static string CacheInfoFile = "Cache.txt";
        private static string _updateFile;

        /// <summary>
        /// The path is built on the first read. The directory check runs on every read, so a folder
        /// deleted later is recreated the next time the property is read.
        /// </summary>
        public static string UpdateFile
        {
            get
            {
                if (_updateFile == null)
                {
                    _updateFile = Path.Combine(Path.GetTempPath(), "vendor.zenlelia\\UpdateFile\\");
                }
                if (!Directory.Exists(_updateFile))
                {
                    try
                    {
                        Directory.CreateDirectory(_updateFile);
                    }
                    catch { ; }
                }
                return _updateFile;
            }
        }
        private static string _cacheInfoDirectory;

        public static string CacheInfoDirectory
        {
            get
            {
                if (_cacheInfoDirectory == null)
                {
                    _cacheInfoDirectory = Path.Combine(Path.GetTempPath(), "vendor.zenlelia\\UpdateCache\\");
                }
                if (!Directory.Exists(_cacheInfoDirectory))
                {
                    try
                    {
                        Directory.CreateDirectory(_cacheInfoDirectory);
                    }
                    catch { ; }
                }
                return _cacheInfoDirectory;
            }
        }

        /// <summary>
        /// Downloader sets this for each download to a new random subfolder. It stays null until
        /// the first download starts.
        /// </summary>
        public static string UpdateDownFile { get; set; }

        public string UpdateDesc { get; set; }
        public string UpdateVersion { get; set; }
        public string UpdateUrl
        {
            get => _updateurl;
            set
            {
                _updateurl = value;
                if (_updateurl != null)
                {
                    int start = _updateurl.LastIndexOf('/');
                    FileName = _updateurl.Substring(start + 1);
                }
            }
        }
        public string _updateurl;
        public string Version { get; set; }
        public bool IsNewVersion { get; set; }
        public string FileName { get; set; }
        public UpgradeWayType UpgradeWay { get; set; }
    }
}
