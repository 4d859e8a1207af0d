using System;

namespace Renveto.IMUILib.Resume.tooltip
{
    /// <summary>
    /// Fetches tooltip data for a user.
    /// </summary>
    public interface ITooltipDataSource
    {
        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="cuserId"></param>
        /// <param name="fontKey"></param>
        /// <param name="callback"></param>
        void GetTooltipData(String cuserId,String fontKey, ILoadTooltipDataCallback callback);
    }
}
