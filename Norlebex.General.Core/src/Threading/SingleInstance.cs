using System;
using System.Threading;

namespace Norlebex.General.Core.Threading
{
    /// <summary>
    /// Holds a named mutex, so only one process at a time registers under the same name.
    /// </summary>
    public sealed class SingleInstance : IDisposable
    {
        private readonly Mutex _mutex;

        private SingleInstance(Mutex mutex)
        {
            _mutex = mutex;
        }

        /// <summary>
        /// False if another process holds the registration.
        /// </summary>
        public static bool TryRegisterSingleInstance(string name, out SingleInstance instance)
        {
            bool createdNew;
            var mutex = new DefaultMutexFactory().CreateMutex(true, name, out createdNew);
            if (!createdNew)
            {
                mutex.Dispose();
                instance = null;
                return false;
            }
            instance = new SingleInstance(mutex);
            return true;
        }

        public void Dispose()
        {
            _mutex.ReleaseMutex();
            _mutex.Dispose();
        }
    }
}
