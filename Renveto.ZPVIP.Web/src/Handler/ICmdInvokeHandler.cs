using Newtonsoft.Json.Linq;
using System;

namespace Renveto.ZPVIP.Web.Handler
{
    public interface ICmdInvokeHandler
    {
        /// <summary>
        /// host调用后非常便捷
        /// 需要考虑的点
        /// 1. host_id 类似 immediately_refresh的处理,下次允许刷新
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        bool OnInvoke(Uri uri, string cmd, JObject args, JavaScriptAction jsAction);


        /// <summary>
        /// Same parameters and return type as OnInvoke.
        /// </summary>
        bool OnAsyncInvoke(Uri uri, string cmd, JObject args, JavaScriptAction jsAction);
    }
}
