using Microsoft.Win32;

namespace Renveto.ZPVIP.Commons.Startup
{
    /// <summary>
    /// 任务管理器“启动”页里被禁用的启动项
    /// </summary>
    public static class TaskManagerHelper
    {
        private const string StartupApprovedRun = @"Software\Microsoft\Windows\CurrentVersion\Explorer\StartupApproved\Run";

        // 首字节 2 为启用，3 为禁用
        private static readonly byte[] Enabled = { 2, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 };

        /// <summary>
        /// 重新启用启动项 name（本机的项需要管理员权限）
        /// </summary>
        public static void SetStartupEnable(string name)
        {
            foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (RegistryKey key = root.OpenSubKey(StartupApprovedRun, true))
                {
                    if (key != null && key.GetValue(name) != null)
                    {
                        key.SetValue(name, Enabled, RegistryValueKind.Binary);
                    }
                }
            }
        }
    }
}
