namespace WChatSDKLib.IM.Utils
{
    /// <summary>
    /// 没有返回，无参数接口
    /// </summary>
    public interface IRunner
    {
        /// <summary>
        /// Allows work to be passed around with no delegate type, for example for later or deferred
        /// execution.
        /// </summary>
        void Run();
    }
}
