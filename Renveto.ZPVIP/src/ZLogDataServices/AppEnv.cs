using System.Windows;
using Renveto.DataServices.Core.Interfaces;
using Renveto.ZPVIP.Commons.Passport;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.ZLogDataServices
{
    public class AppEnv : IZLogAppEnv
    {
        public bool IsDebug()
        {
#if DEBUG
            return true;
#else
            return false;
#endif
        }

        public bool IsNetAvailable()
        {
            return NetworkUtils.IsConnected();
        }

        public bool IsUserLogin()
        {
            return UserManager.IsLogin();
        }

        public int GetUIThreadId()
        {
            return Application.Current?.Dispatcher?.Thread?.ManagedThreadId ?? 0;
        }

        public string GetUid()
        {
            return ZLogUtils.GetUIDOrLastUID();
        }

        public string GetZLogRootDir()
        {
            return "";
        }
    }
}
