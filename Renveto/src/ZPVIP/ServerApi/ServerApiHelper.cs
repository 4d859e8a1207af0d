using System.Collections.Generic;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.ServerApi
{
    public class ServerApiHelper
    {
        /// <summary>
        /// 调试代理 127.0.0.1:8888
        /// </summary>
        public static bool ProxyEnable = false;

        /// <summary>
        /// The factory the program registers in ServiceProvider.
        /// </summary>
        public static ServerApiFactory Factory()
        {
            return ServiceProvider.GetService<ServerApiFactory>();
        }

        public static Dictionary<string, string> GetDefaultHeaders()
        {
            return Factory().Headers();
        }

        public static string GetUserAgent()
        {
            return Utils.Utils.GetAppRootNameSpace() + "/" + Utils.Utils.GetAppVersion() + " (" + Utils.Utils.GetOSVersion() + ")";
        }
    }
}
