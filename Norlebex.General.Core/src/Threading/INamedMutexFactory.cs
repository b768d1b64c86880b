using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace Norlebex.General.Core.Threading
{
    /// <summary>
    /// Factory abstraction for named system-wide mutex objects
    /// </summary>
    /// <remarks>
    /// Domain = General/Threading
    /// </remarks>
    public interface INamedMutexFactory
    {
        /// <summary>
        /// Creates a mutex object
        /// </summary>
        /// <param name="initiallyOwned">
        /// True if the calling thread should have initial ownership, false
        /// otherwise.
        /// </param>
        /// <param name="name">The name of the mutex</param>
        /// <param name="createdNew">
        /// Set to true if a new mutex could be created; false if a mutex with the provided
        /// name already existed.
        /// </param>
        /// <returns>The mutex</returns>
        /// <exception cref="ArgumentException">
        /// For all other errors.
        ///</exception>
        Mutex CreateMutex(bool initiallyOwned, string name, [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "Try-Pattern")]out bool createdNew);
    }
}
