/*
 * Wraps an AtomicNumber holding 0 or 1 to give a boolean flag that threads can exchange
 * atomically.
 */
namespace WChatSDKLib.IM.Utils
{
    public sealed class AtomicBool
    {
        private readonly AtomicNumber _number = new AtomicNumber(0);

        public AtomicBool(bool initValue)
        {
            Set(initValue);
        }

        public AtomicBool()
        {
            Set(false);
        }

        /// <summary>
        /// 设置(简化版的 getAndSet)
        /// </summary>
        /// <param name="newValue"></param>
        public bool Set(bool newValue)
        {
            // Returns the previous value, not the new one: Set(true) gives false only to the
            // caller that flipped the flag, which ImWorkerPool.Check uses to start a single
            // thread.
            return _number.SetValue(newValue ? 1 : 0) != 0;
        }

        /// <summary>
        /// 设置后新值(简化版的 setAndGet)
        /// </summary>
        /// <param name="newValue"></param>
        /// <returns></returns>
        public bool SetAndGet(bool newValue)
        {
            return _number.SetAndGet(newValue ? 1 : 0) != 0;
        }

        /// <summary>
        /// 获取当前值
        /// </summary>
        /// <returns></returns>
        public bool Get()
        {
            return _number.Get() != 0;
        }
    }
}
