/*
 * Creates named system mutexes by constructing Mutex directly; createdNew reports whether that
 * name was new.
 */
namespace Norlebex.General.Core.Threading
{
    using System.Threading;

    public class DefaultMutexFactory : INamedMutexFactory
    {
        public Mutex CreateMutex(bool initiallyOwned, string name, out bool createdNew)
        {
            return new Mutex(initiallyOwned, name, out createdNew);
        }
    }
}
