using Renveto.IMUILib.ImSdk.Msgs;

namespace Renveto.IMUILib.ImSdk.Cache
{
    /// <summary>
    /// 撩撩加载缓存接口
    /// </summary>

    public interface IChatAccessor
    {
        /// <summary>
        /// 缓存开始
        /// </summary>
        void OnAccessBegin();

        /// <summary>
        /// 缓存每条撩撩的回调
        /// </summary>
        /// <param name="bean"></param>
        void OnAccessChat(ImChatBean bean);

        /// <summary>
        /// 缓存结束的回调
        /// </summary>
        void OnAccessEnd();
    }

}
