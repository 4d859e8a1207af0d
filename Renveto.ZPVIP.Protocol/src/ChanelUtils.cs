using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.Protocol
{
    /// <summary>
    /// Supplies the channel tag sent with API statistics. Callers get it from this one method
    /// rather than holding the string themselves.
    /// </summary>
    public class ChanelUtils
    {
        /// <summary>
        /// 获取 channelld 用于接口统计的参数
        /// </summary>
        /// <returns></returns>
        public static string GetAppChanel()
        {
            // The value is fixed, so every build reports the same channel. Changing it changes how
            // all API statistics are grouped.
            return "zcmpc_-1";
        }
    }
}
