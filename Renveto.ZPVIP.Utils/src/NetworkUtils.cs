using System.Net.NetworkInformation;

namespace Renveto.ZPVIP.Utils
{
    public static class NetworkUtils
    {
        public static bool IsConnected()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
