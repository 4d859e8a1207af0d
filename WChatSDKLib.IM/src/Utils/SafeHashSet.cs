/*
 * HashSet guarded by a ReaderWriterLockSlim. Lookups, counts and snapshots take the read lock and
 * can run together, while Add, Remove and Clear take the write lock. The lock is disposable, so
 * the set implements IDisposable and also disposes it from a finalizer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace WChatSDKLib.IM.Utils
{
    /// <summary>
    /// 线程安全的 Set
    /// </summary>
    public class SafeHashSet<T> : IDisposable
    {
        readonly HashSet<T> _data = new HashSet<T>();
        /// <summary>
        /// SupportsRecursion lets a thread that already holds the lock enter it again instead of
        /// getting a LockRecursionException.
        /// </summary>
        readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        public bool Add(T item)
        {
            _lock.EnterWriteLock();

            try
            {
                return _data.Add(item);
            }
            finally
            {
                // The exit is guarded so the finally releases only a lock this thread actually
                // holds.
                if (_lock.IsWriteLockHeld)
                    _lock.ExitWriteLock();
            }
        }

        public void Clear()
        {
            _lock.EnterWriteLock();
            try
            {
                _data.Clear();
            }
            finally
            {
                if (_lock.IsWriteLockHeld)
                    _lock.ExitWriteLock();
            }
        }

        public bool Contains(T item)
        {
            _lock.EnterReadLock();
            try
            {
                return _data.Contains(item);
            }
            finally
            {
                if (_lock.IsReadLockHeld)
                    _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Returns a copied array, so callers can iterate it while other threads change the set.
        /// </summary>
        public T[] Clone()
        {
            _lock.EnterReadLock();
            try
            {
                var arr = new T[_data.Count];
                _data.CopyTo(arr);
                return arr;
            }
            finally
            {
                if (_lock.IsReadLockHeld)
                    _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Goes through Count and so takes the read lock.
        /// </summary>
        public bool IsEmpty => Count <= 0;

        public bool Remove(T item)
        {
            _lock.EnterWriteLock();
            try
            {
                return _data.Remove(item);
            }
            finally
            {
                if (_lock.IsWriteLockHeld)
                    _lock.ExitWriteLock();
            }
        }

        public int Count
        {
            get
            {
                _lock.EnterReadLock();
                try
                {
                    return _data.Count;
                }
                finally
                {
                    if (_lock.IsReadLockHeld)
                        _lock.ExitReadLock();
                }
            }
        }

        public void Dispose()
        {
            _lock?.Dispose();
            // SuppressFinalize keeps the finalizer from running after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        ~SafeHashSet()
        {
            Dispose();
        }
    }
}
