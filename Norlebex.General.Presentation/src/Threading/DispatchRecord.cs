using System.Threading;

namespace Norlebex.General.Presentation.Threading
{
    /// <summary>
    /// A dispatch record which stores if a dispatch operation with the current reason
    /// is currently waiting to be dispatched. This will prevent stacking of pending dispatch operations
    /// and reduce resources. This class as safe for multithreaded access.
    /// </summary>
    /// <remarks>It is on purpose that this class is sealed and no interface is provided because of the nature of this class.</remarks>
    public sealed class DispatchRecord
    {
        /// <summary>
        /// This is an int rather than a bool because Interlocked.Exchange works on int; it is
        /// always either 0 or 1.
        /// </summary>
        int _dispatchRecorded;
        const int DispatchRecordedFlag = 1;
        const int DispatchNotRecordedFlag = 0;

        /// <summary>
        /// Sets the flag that a dispatch of the pending operation has been executed.
        /// </summary>
        /// <returns><c>True</c> if the dispatch record had the <see cref="DispatchRecordedFlag"/> set; otherwise, <c>false</c>.</returns>
        public bool ResetDispatchRequiredFlag()
        {
            // thread-safe exchange
            return Interlocked.Exchange(ref _dispatchRecorded, DispatchNotRecordedFlag) == DispatchRecordedFlag;
        }

        /// <summary>
        /// Determines if a dispatch operation is running and sets the flag that
        /// a dispatch record is waiting to be dispatched.
        /// </summary>
        /// <returns><c>True</c> if the dispatch record had NOT the <see cref="DispatchRecordedFlag"/> set;  otherwise, <c>false</c>.</returns>
        public bool RegisterRequiredDispatch()
        {
            // thread-safe exchange
            return Interlocked.Exchange(ref _dispatchRecorded, DispatchRecordedFlag) == DispatchNotRecordedFlag;
        }
    }
}
