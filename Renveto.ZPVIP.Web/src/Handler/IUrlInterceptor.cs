using System;

namespace Renveto.ZPVIP.Web.Handler
{
    /// <summary>
    /// Takes the link as a parsed Uri rather than a string.
    /// </summary>
    public interface IUrlInterceptor
    {
        /// <summary>
        /// host调用后非常便捷
        /// 需要考虑的点
        /// 1. host_id 类似 immediately_refresh的处理,下次允许刷新
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        bool Intercept(Uri url);
    }
}
