using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Renveto.ZPVIP.AutoUpdate;
using Renveto.ZPVIP.DB;
using Renveto.ZPVIP.Protocol.Router;
using Renveto.ZPVIP.Protocol.TraceKeys;
using Renveto.ZPVIP.Protocol.ZLog;

namespace Renveto.ZPVIP.Main
{
    /// <summary>
    /// 系统设置
    /// </summary>
    public class SettingsManager
    {
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// 开机启动：在当前用户的 Run 项写入或删除本程序，并保存 is_auto_run；
        /// resetRegistry 时再由管理程序（Renveto.ZPVIP.Admin）重新启用任务管理器里被禁用的启动项
        /// </summary>
        public static void SetAutoStart(bool enable, bool resetRegistry)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
                {
                    if (enable)
                        key.SetValue(UpdateConfig.MainName, "\"" + Environment.ProcessPath + "\"");
                    else
                        key.DeleteValue(UpdateConfig.MainName, false);
                }
                DBPublicModelManager.GetInstance().SetBoolValueForKey(enable, "is_auto_run");
                if (enable && resetRegistry)
                {
                    string link = RouterMap.SETTINGS_STARTUP_RESET_REGISTRY + "?data=" + Uri.EscapeDataString("{\"name\":\"" + UpdateConfig.MainName + "\"}");
                    Process.Start(new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Renveto.ZPVIP.Admin.exe"), link) { UseShellExecute = true, Verb = "runas" });
                }
            }
            catch (Exception e)
            {
                Log.Error(e.ToString(), "SettingsManager");
                Log.Trace(MainTraceKeys.SETTINGS_STARTUP_FAILURE);
            }
        }
    }
}
