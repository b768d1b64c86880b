using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace Norlebex.General.Core.Threading
{
    /// <summary>
    /// Factory abstraction for System-wide, event objects
    /// </summary>
    public interface INamedManualResetEventFactory
    {
        /// <summary>
        /// Creates an event object
        /// </summary>
        /// <param name="initialState">
        /// True to set the initial state signaled;
        /// false to set it to non-signaled
        /// </param>
        /// <param name="name">
        /// The name to be given to the event. Evaluates &apos;null&apos; to unnamed
        /// event.
        /// </param>
        /// <returns>
        /// Handle to event. Never &apos;null&apos;.
        /// </returns>
        ManualResetEvent CreateEvent(bool initialState, string name);

        /// <summary>
        /// Opens a event object of the specified event
        /// </summary>
        /// <param name="name">
        /// The name of the existing event. Evaluates &apos;null&apos; to unnamed
        /// event.
        /// </param>
        /// <returns>
        /// Handle to event. Never &apos;null&apos;.
        /// </returns>
        ManualResetEvent OpenEvent(string name);

        /// <summary>
        /// Try opening a event object of the specified name. 
        /// </summary>
        /// <param name="name">
        /// The name of the existing event. 
        /// </param>
        /// <param name="manualResetEvent">
        /// The handle to the event. Never &apos;null&apos; if event could be
        /// opened, &apos;null&apos; otherwise.
        /// </param>
        /// <returns>
        /// True if event could be opened; false otherwise.
        /// </returns>
        bool TryOpenEvent(string name, [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "Try-Pattern")]out ManualResetEvent manualResetEvent);
    }
}
