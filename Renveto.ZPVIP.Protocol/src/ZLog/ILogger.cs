namespace Renveto.ZPVIP.Protocol.ZLog
{
    /// <summary>
    /// 客户端日志
    /// </summary>
    public interface ILogger
    {
        // 统计打点类
        void Trace(string key, string ex1 = null, string ex2 = null, string ex3 = null, string ex4 = null, string ex5 = null, string content = null);
        /// <summary>
        /// Takes the same arguments as Trace. The implementation defines how the two paths differ.
        /// </summary>
        void TraceImmediately(string key, string ex1 = null, string ex2 = null, string ex3 = null, string ex4 = null, string ex5 = null, string content = null);

        // 崩溃日志目录 (格式 version hardware time msg desc)
        void Debug(string msg, string tag=null);
        // 不换行追加 方便一个方法里面有很多值需要打印
        void DebugN(string msg, string tag = null);
        /// <summary>
        /// Its N counterpart appends without a line break.
        /// </summary>
        void Error(string msg, string tag = null);
        // 不换行追加 方便一个方法里面有很多值需要打印
        void ErrorN(string msg, string tag = null);


        // 崩溃日志上传
        void uploadLogFile(bool isUploadAll);
    }
}
