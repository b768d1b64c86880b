namespace Norlebex.General.Core.Threading
{
    using System;
    using System.Threading;

    /// <summary>
    /// A reader/writer lock enabling read-locking and write-locking. While being in a read lock 
    /// being upgradeable to an write lock is the only supported transformation.
    /// 
    /// This implemenation uses <see cref="ReaderWriterLockSlim"/> as its underlying lock class.
    /// </summary>
    /// <remarks>
    /// This extended lock re-enables the "using" syntax by providing Idisposables for exit-locks.
    /// </remarks>
    public class ExtendedReaderWriterLock : ReaderWriterLockSlim, IExtendedReaderWriterLock
    {
        /// <summary>
        /// One shared disposable per lock kind avoids an allocation per lock; disposing it calls
        /// the matching Exit method on whichever thread disposes.
        /// </summary>
        private readonly IDisposable _readLockDisposable;
        private readonly IDisposable _writeLockDisposable;
        private readonly IDisposable _upgradableLockDisposable;

        public ExtendedReaderWriterLock()
        {
            // The exit methods belong to this instance, so the disposables must be built here, not
            // as static fields.
            _readLockDisposable = new DelegateDisposable(ExitReadLock);
            _writeLockDisposable = new DelegateDisposable(ExitWriteLock);
            _upgradableLockDisposable = new DelegateDisposable(ExitUpgradeableReadLock);
        }

        public ExtendedReaderWriterLock(LockRecursionPolicy recursionPolicy) : base(recursionPolicy)
        {
            _readLockDisposable = new DelegateDisposable(ExitReadLock);
            _writeLockDisposable = new DelegateDisposable(ExitWriteLock);
            _upgradableLockDisposable = new DelegateDisposable(ExitUpgradeableReadLock);
        }

        /// <summary>
        /// Enters a read lock.
        /// </summary>
        /// <remarks>
        /// The lock is release as soon as the 
        /// returned <see cref="IDisposable"/> is disposed.
        /// </remarks>
        public IDisposable ReadLock()
        {
            EnterReadLock();
            // Disposing the same returned object twice exits the lock twice, and
            // ReaderWriterLockSlim throws on the second exit if the lock is not held.
            return _readLockDisposable;
        }

        /// <summary>
        /// Enters a write lock.
        /// </summary>
        /// <remarks>
        /// The lock is release as soon as the 
        /// returned <see cref="IDisposable"/> is disposed.
        /// </remarks>
        public IDisposable WriteLock()
        {
            // With the default NoRecursion policy this throws if the thread already holds a read
            // lock; only an upgradeable read lock may be upgraded.
            EnterWriteLock();
            return _writeLockDisposable;
        }

        /// <summary>
        /// Enters an upgradable read lock.
        /// </summary>
        /// <remarks>
        /// The lock is release as soon as the 
        /// returned <see cref="IDisposable"/> is disposed.
        /// 
        /// Be aware that the lock might be upgraded afterwards as long as you work inside this lockrange.
        /// </remarks>
        public IDisposable UpgradeableReadLock()
        {
            // Only one thread at a time can hold the upgradeable lock, though plain readers may
            // still enter alongside it.
            EnterUpgradeableReadLock();
            return _upgradableLockDisposable;
        }
    }
}
