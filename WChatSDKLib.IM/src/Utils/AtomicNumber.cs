/*
 * An int shared between threads, read and changed only through Interlocked exchange, increment,
 * decrement and compare-exchange.
 */
using System.Threading;

namespace WChatSDKLib.IM.Utils
{
    /// <summary>
    /// 原子Int
    /// </summary>
    public class AtomicNumber
    {
        private int _number = 0;

        public AtomicNumber(int number)
        {
            SetValue(number);
        }

        public AtomicNumber()
        {
            SetValue(0);
        }

        /// <summary>
        /// 自减1并获取值(递减操作)
        /// </summary>
        /// <returns></returns>
        public int DecAndGet()
        {
            return Interlocked.Decrement(ref _number);
        }

        /// <summary>
        /// 设置值并返回之前的值(getAndSet->setAndGet->set)
        /// </summary>
        /// <param name="newValue"></param>
        /// <returns></returns>
        public int SetValue(int newValue)
        {
            return Interlocked.Exchange(ref _number, newValue);
        }

        /// <summary>
        /// 设置值并返回新值setAndGet
        /// </summary>
        /// <param name="newValue"></param>
        /// <returns></returns>
        public int SetAndGet(int newValue)
        {
            // Returns the argument rather than re-reading the field, so a write by another thread
            // right after the exchange is not reflected.
            Interlocked.Exchange(ref _number, newValue);
            return newValue;
        }

        /// <summary>
        /// 获取当前值(get)
        /// </summary>
        /// <returns></returns>
        public int Get()
        {
            // Compare-exchanging 0 with 0 never changes the field but returns its current value
            // with a full memory barrier, giving an atomic read.
            return Interlocked.CompareExchange(ref _number, 0, 0);
        }

        /// <summary>
        /// 自递增并获取递增后的值 (自增长操作)
        /// </summary>
        /// <returns></returns>
        public int IncAndGet()
        {
            return Interlocked.Increment(ref _number);
        }
    }
}
