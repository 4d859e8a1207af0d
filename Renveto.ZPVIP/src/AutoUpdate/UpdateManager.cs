/*
 * Coordinates the client update. It asks the update server for update information and keeps it in
 * static state. It then decides whether the client must force-update, hand over to a downloaded
 * package, download in the background, or carry on. A cache info file of seven lines links
 * CacheUpdate, which writes it, to CheckLocalVersion, which reads it. The update windows call back
 * into these static methods, so CheckAndStartUpdateClient must run first to fill Update and
 * Config.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using Renveto.ZPVIP.DB;
using Renveto.ZPVIP.Store;
using ZENLELIA.Windows.ServerApi;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.AutoUpdate
{
    public class UpdateManager
    {
        /// <summary>
        /// The config object is created on first access and shared by all callers.
        /// </summary>
        public static UpdateConfig Config
        {
            get
            {
                if (_config == null)
                {
                    _config = new UpdateConfig();
                }

                return _config;
            }
        }

        /// <summary>
        /// Holds the last server response. It stays null until a request succeeds, and it is null
        /// again if the server returned no data.
        /// </summary>
        static UpdateModel Update;
        public static bool IsForceUpdating = false;

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        private static UpdateConfig _config;
        /// <summary>
        /// Remembers the force-update window so that ActivateForceWindow can bring it back.
        /// </summary>
        private static Window forceWindow;

        /// <summary>
        /// On success, the callback receives the status chosen by CheckAutoUpdate. On any failure,
        /// it receives Usable, so the client still proceeds.
        /// </summary>
        public static void CheckAndStartUpdateClient(Action<CurrentClientStatus> callBack)
        {
            new UpdateTask().OnSuccess((result) => {

                ConfigUpdateInfo(result.Data);

                //配置灰度包
                RequestGrayConfig(Update?.grayconfigid);

                CurrentClientStatus status = CheckAutoUpdate();

                callBack?.Invoke(status);
            }).OnFail((exception) =>
            {
                // Even without server data, the cached app version is still refreshed.
                RequestGrayConfig(null);
                callBack?.Invoke(CurrentClientStatus.CurrentClientStatus_Usable);  //什么也不做 返回到登录
            }).ExecPost();
        }

        private static void ConfigUpdateInfo(UpdateModel _update)
        {
            Update = _update;

            // With no data, Update becomes null and Config keeps its earlier values.
            if (_update == null)
            {
                return;
            }

            Config.UpdateDesc = _update.updateinfo;
            Config.UpdateVersion = _update.updateversion;
            Config.UpdateUrl = _update.updateurl;
            Config.IsNewVersion = _update.needupdate;
            Config.Version = Renveto.ZPVIP.Utils.Utils.GetAppVersion();

            // Types "1" and "2" both map to the exe upgrade way. Every other value, including
            // null, maps to zip.
            if (Update.updatetype == "2") // pll 覆盖包
            {
                Config.UpgradeWay = UpgradeWayType.UpgradeWayType_Exe;
            }
            else if (Update.updatetype == "1") // exe 覆盖包
            {
                Config.UpgradeWay = UpgradeWayType.UpgradeWayType_Exe;
            }
            else // zip 小更新包
            {
               Config.UpgradeWay = UpgradeWayType.UpgradeWayType_Zip;
            }
        }

        /// <summary>
        /// The branch order matters. Force update wins over a downloaded package, which wins over a
        /// background download.
        /// </summary>
        public static CurrentClientStatus CheckAutoUpdate()
        {
            // A missing setting (null) is treated the same as "auto".
            string statusValue = DBPublicModelManager.GetInstance().StringValuelForKey("version_update_type");
            CurrentClientStatus updateState = CurrentClientStatus.CurrentClientStatus_Usable;
            if (Update == null)
            {
                updateState = CurrentClientStatus.CurrentClientStatus_Usable;
            }
            else if (Update.needupdate && Update.forceupdate)
            {
                IsForceUpdating = true;
                ClearCacheFiles();
                // The force window opens, and the caller is told to close.
                RunUpdateClient(UpdateClientType.UpdateClientType_Force);
                updateState = CurrentClientStatus.CurrentClientStatus_Close;
            }
            else if (CheckLocalVersion())
            {
                // The updater client is started from the downloaded package, and the caller is
                // told to shut down.
                RunUpdateClient(UpdateClientType.UpdateClientType_Newest);
                updateState = CurrentClientStatus.CurrentClientStatus_Shutdown;
            }
            else if (Update.needupdate && (statusValue == "auto" || statusValue == null))
            {
                ClearCacheFiles();
                // The download runs with no progress callback. A success records the package for
                // the next start; a failure removes the partial files.
                Downloader.DownloadPlatform(null, (complete) =>
                {
                    if (complete)
                    {
                        CacheUpdate();
                    }
                    else
                    {
                        ClearCacheFiles();
                    }
                });
                updateState = CurrentClientStatus.CurrentClientStatus_Usable;
            }
            else
            {
                ClearCacheFiles();
                updateState = CurrentClientStatus.CurrentClientStatus_Usable;
            }

            return updateState;
        }

        /// <summary>
        /// Compares the app version stored in ZPCache with the running version. For example, with a
        /// stored version of 1.0, a running version of 1.1 and a cached id "g1", it posts
        /// GrayconfigTask("g1"). It then stores 1.1.
        /// </summary>
        private static void RequestGrayConfig(string grayid)
        {
            string grayconfigid = ZPCache.Value("grayconfigid");
            string version = ZPCache.Value("version");
            string currentVersion = Utils.Utils.GetAppVersion();

            if (version != currentVersion && grayconfigid != null)
            {
                new GrayconfigTask(grayconfigid).ExecPost();
            }

            // The new id is stored only when one is supplied, so a failed request keeps the
            // previous id.
            ZPCache.Insert("version", currentVersion ?? "");
            if (grayid != null)
            {
                ZPCache.Insert("grayconfigid", grayid);
            }
        }

        /// <summary>
        /// This method does not check whether Update is null, unlike RunUpdateClient.
        /// </summary>
        public static void RunUpdateClientManual()
        {
            ManualUpdate win = new ManualUpdate();
            win.Show();
            win.Activate();
        }

        public static void RunUpdateClientForce()
        {
            forceWindow = new ForceUpdate();
            forceWindow.Show();
            forceWindow.Activate();
        }

        public static void ActivateForceWindow()
        {
            if (forceWindow != null)
            {
                forceWindow.Activate();
                forceWindow.WindowState = WindowState.Normal;
            }
        }

        /// <summary>
        /// Does nothing without update data or an update URL. An unknown type also does nothing.
        /// </summary>
        public static void RunUpdateClient(UpdateClientType type)
        {
            if (Update == null || Update.updateurl == null)
            {
                return;
            }

            if (type == UpdateClientType.UpdateClientType_Manual)
            {
                RunUpdateClientManual();
            }
            else if (type == UpdateClientType.UpdateClientType_Force)
            {
                RunUpdateClientForce();
            }
            else if (type == UpdateClientType.UpdateClientType_Newest)
            {
                string FolderPath = System.AppDomain.CurrentDomain.BaseDirectory;
                var UpdateFolderPath = UpdateConfig.UpdateFile;
                string cacheEXEName = UpdateConfig.UpdateName + ".exe";
                // The paths are joined by plain concatenation, so the folder values must end with
                // a separator. The executable is copied from the app folder to the update folder,
                // overwriting any earlier copy, and is started from there.
                string filePath = UpdateFolderPath + cacheEXEName;
                string sFilePath = FolderPath + cacheEXEName;
                try
                {
                    File.Copy(sFilePath, filePath, true);
                    Process proc = new Process { StartInfo = { FileName = filePath, Arguments = "", UseShellExecute = true } };
                    proc.Start();
                }
                catch (Exception) { }

            }
        }

        /// <summary>
        /// Cancels any running download before deleting the cache folder and its contents. A
        /// failure to delete is ignored.
        /// </summary>
        public static void ClearCacheFiles()
        {
            Downloader.CancelUpdate();
            var cachePath = UpdateConfig.UpdateCache;
            if (Directory.Exists(cachePath))
            {
                try
                {
                    Directory.Delete(cachePath, true);
                }
                catch (Exception) { }
            }
        }

        //检查本地是否存在补丁包 并且 博爱文件是否已经下载
        public static bool CheckLocalVersion()
        {
            // Any read error counts as no local package.
            var cacheInfoFile = UpdateConfig.CacheInfoDirectory + UpdateConfig.CacheInfoFile;
            string[] lines = null;
            try
            {
                lines = System.IO.File.ReadAllLines(cacheInfoFile);
            }
            catch (System.Exception)
            {
                return false;
            }

            // The file must have exactly the seven lines that CacheUpdate writes.
            if (lines.Length != 7)
            {
                return false;
            }

            string saveFilePath = lines[2];
            string filename = lines[3];
            string version = UpdateManager.Config.UpdateVersion;

            if (lines[0].Equals(version) && UpdateManager.Config.IsNewVersion && File.Exists(saveFilePath + filename))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// If the updater process is already running, it is only brought to the front. Otherwise, a
        /// downloaded package or a request for a dialog shows UpdateDialog, and anything else opens
        /// the manual download window.
        /// </summary>
        public static void ShowUpdate(bool needDialog)
        {
            bool hasProcess = false;
            bool localVersion = CheckLocalVersion();

            System.Diagnostics.Process[] MyProcesses;
            MyProcesses = System.Diagnostics.Process.GetProcesses();
            foreach (System.Diagnostics.Process MyProcess in MyProcesses)
            {
                System.Console.WriteLine(MyProcess.ProcessName);

                // Every running process is compared by name with the updater name.
                if (MyProcess.ProcessName == UpdateConfig.UpdateName)
                {
                    hasProcess = true;
                    ForegroundWindow(MyProcess.ProcessName);
                }
            }

            if (!hasProcess)
            {
                if (localVersion)
                {
                    UpdateDialog dialog = new UpdateDialog(UpdateManager.Config.IsNewVersion, localVersion);
                    dialog.ShowDialog();
                }
                else if (needDialog)
                {
                    UpdateDialog dialog = new UpdateDialog(UpdateManager.Config.IsNewVersion, false);
                    dialog.ShowDialog();
                }
                else
                {
                    UpdateManager.RunUpdateClient(UpdateClientType.UpdateClientType_Manual);
                }
            }
        }

        /// <summary>
        /// Fails silently on a null name or when no process with that name exists. Only the first
        /// matching instance is focused.
        /// </summary>
        public static void ForegroundWindow(string processName)
        {
            if (processName == null)
            {
                return;
            }

            Process[] instances = Process.GetProcessesByName(processName);
            if (instances.Length == 0)
            {
                return;
            }

            SetForegroundWindow(instances[0].MainWindowHandle);
        }

        //缓存升级包
        public static void CacheUpdate()
        {

            // The order of the lines must match the indexes that CheckLocalVersion reads.
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            if (Update.updatetype != null && UpdateManager.Config.FileName != null && Config.UpdateVersion != null && UpdateConfig.UpdateDownFile != null)
            {
                list.Add(Config.UpdateVersion);
                list.Add(Update.updatetype);
                list.Add(UpdateConfig.UpdateDownFile);
                list.Add(UpdateManager.Config.FileName);
                list.Add(UpdateConfig.MainAppId);
                list.Add(UpdateConfig.MainName);
                list.Add(UpdateConfig.MainFile);
            }
            else
            {
                // A missing value ends the application instead of writing a partial file.
                App.Current.Shutdown();
                return;
            }

            // The old file is deleted first, so the new file completely replaces it. Write errors
            // are ignored.
            var cacheInfoFile = UpdateConfig.CacheInfoDirectory + UpdateConfig.CacheInfoFile;
            try
            {
                if (File.Exists(cacheInfoFile))
                {
                    File.Delete(cacheInfoFile);
                }

                if (File.Exists(cacheInfoFile) == false)
                {
                    File.WriteAllLines(cacheInfoFile, list, System.Text.Encoding.UTF8);
                }
            }
            catch (Exception) { }
        }
    }
}
