using System;

namespace Norlebex.General.Core.Threading
{
    /// <summary>
    /// Abstraction for a reader writer lock that supports different locking behaviors
    /// </summary>
    public interface IExtendedReaderWriterLock
    {
        /// <summary>
        /// Creates a lock that permits a single writer to run concurrently with multiple readers.
        /// </summary>
        /// <returns>The IDisposable of the lock. If disposed, the lock gets release.</returns>
        IDisposable ReadLock();

        /// <summary>
        /// Creates a lock that blocks other writers and readers.
        /// </summary>
        /// <returns>The IDisposable of the lock. If disposed, the lock gets release.</returns>
        IDisposable WriteLock();

        /// <summary>
        /// Creates a lock that permits multiple readers to access resource. The reader has the possiblity to upgrade the lock to
        /// a write lock while other readers are allowed to derain. Only from write to read / free state the rules apply again.
        /// </summary>
        /// <returns>The IDisposable of the lock. If disposed, the lock gets release.</returns>
        IDisposable UpgradeableReadLock();
    }
}
