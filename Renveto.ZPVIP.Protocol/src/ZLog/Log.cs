/*
 * Static facade over the ILogger service. Each method fetches the logger with
 * ServiceProvider.GetService<ILogger>() at call time and forwards its arguments unchanged, holding
 * no state or logger reference of its own. Trace and TraceImmediately differ only in which ILogger
 * method receives the call.
 */
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.Protocol.ZLog
{
    /// <summary>
    /// 客户端日志输出
    /// </summary>
    public class Log
    {
        /// <summary>
        /// The optional extras ex1–ex5 and content default to null and pass through by position, so
        /// what a null extra means is up to the ILogger implementation.
        /// </summary>
        public static void Trace(string key, string ex1 =null , string ex2 =null , string ex3 = null, string ex4 =null , string ex5 =null , string content =null )
        {
            ServiceProvider.GetService<ILogger>().Trace(key, ex1, ex2, ex3, ex4, ex5, content);
        }

        public static void TraceImmediately(string key, string ex1 = null, string ex2 = null, string ex3 = null, string ex4 = null, string ex5 = null, string content = null)
        {
            ServiceProvider.GetService<ILogger>().TraceImmediately(key, ex1, ex2, ex3, ex4, ex5, content);
        }

        public static void Write(string msg)
        {
        }

        public static void Debug(string msg, string tag = null)
        {
            ServiceProvider.GetService<ILogger>().Debug(msg, tag);
        }

        // 不换行追加 方便一个方法里面有很多值需要打印
        public static void DebugN(string msg, string tag = null)
        {
            ServiceProvider.GetService<ILogger>().DebugN(msg, tag);
        }

        public static void Error(string msg, string tag = null)
        {
            ServiceProvider.GetService<ILogger>().Error(msg, tag);
        }

        // 不换行追加 方便一个方法里面有很多值需要打印
        public static void ErrorN(string msg, string tag = null)
        {
            ServiceProvider.GetService<ILogger>().ErrorN(msg, tag);
        }
        
        // 上传日志
        public static void uploadLogFile(bool isUploadAll)
        {
            ServiceProvider.GetService<ILogger>().uploadLogFile(isUploadAll);
        }
    }
}
