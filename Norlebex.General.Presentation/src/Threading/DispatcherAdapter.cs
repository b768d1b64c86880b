using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Threading
{
    /// <summary>
    /// Dispatcher adapter which wraps an instance of <see cref="Dispatcher"/>.
    /// </summary>
    public sealed class DispatcherAdapter : IDispatcher
    {
        /// <summary>
        /// Every operation queued through this adapter is tracked in _pendingOperations until it
        /// completes or aborts, so AbortAllPendingOperations can reach operations queued by any
        /// caller.
        /// </summary>
        readonly Dispatcher _dispatcher;

        /// <summary>
        /// Initializes a new instance of the <see cref="DispatcherAdapter"/> class.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        public DispatcherAdapter(Dispatcher dispatcher)
        {
            _dispatcher = Guard.ArgumentNotNull(dispatcher, "dispatcher");
            // The set is shared between the calling threads and the dispatcher thread, so every
            // access below takes a lock on it.
            _pendingOperations = new HashSet<DispatcherOperation>();
        }

        /// <summary>
        /// Executes the specified delegate asynchronously with the specified arguments, at the specified <see cref="DispatcherPriority"/>, on the thread that the <see cref="Dispatcher"/> was created on.
        /// </summary>
        /// <param name="method">A delegate to a method that takes parameters specified in args, which is pushed onto the <see cref="Dispatcher"/> event queue.</param>
        /// <param name="priority">The priority, relative to the other pending operations in the queue, the specified method should be invoked.</param>
        /// <param name="args">An array of objects to pass as arguments to the given method. Can be <c>null</c>.</param>
        /// <exception cref="InvalidOperationException">The delegate was invoked from a background thread.</exception>
        public void BeginInvoke(Delegate method, DispatcherPriority priority, params object[] args)
        {
            // The handlers are attached after the operation is already queued, so a fast
            // completion on the dispatcher thread can fire Completed before they exist; such an
            // operation is taken out of the set below.
            var operation = _dispatcher.BeginInvoke(method, priority, args);

            // Both Aborted and Completed lead to the same cleanup, so an operation leaves the set
            // whichever way it ends.
            operation.Aborted += OperationOnEnded;
            operation.Completed += OperationOnEnded;

            // Added under the lock because OperationOnEnded may run on the dispatcher thread at
            // the same moment.
            lock (_pendingOperations)
                _pendingOperations.Add(operation);

            if (operation.Status == DispatcherOperationStatus.Completed || operation.Status == DispatcherOperationStatus.Aborted)
                OperationOnEnded(operation, EventArgs.Empty);
        }

        /// <summary>
        /// Raised on the dispatcher thread when an operation ends; unhooking both handlers drops
        /// the references the operation holds back to this adapter.
        /// </summary>
        void OperationOnEnded(object sender, EventArgs eventArgs)
        {
            var operation = sender as DispatcherOperation;
            if (operation != null)
            {
                operation.Aborted -= OperationOnEnded;
                operation.Completed -= OperationOnEnded;

                lock (_pendingOperations)
                    _pendingOperations.Remove(operation);
            }
        }

        /// <summary>
        /// Invokes the specified delegate synchronously with the specified arguments, at the specified <see cref="DispatcherPriority"/>, on the thread that the <see cref="Dispatcher"/> was created on.
        /// </summary>
        /// <param name="method">A delegate to a method that takes parameters specified in args.</param>
        /// <param name="priority">The priority that determines when the method will be invoked relative to other operations in the <see cref="Dispatcher"/> event queue.</param>
        /// <param name="args">An array of objects to pass as arguments to the given method. Can be <c>null</c>.</param>
        /// <returns>>The return value from the delegate being invoked or <c>null</c> if the delegate has no return value.</returns>
        /// <exception cref="ObjectDisposedException">The <see cref="Dispatcher"/> has <see cref="Dispatcher.Threads"/> exiting already when calling this method.</exception>
        /// <exception cref="InvalidOperationException">The delegate was invoked from a background thread.</exception>
        public object Invoke(Delegate method, DispatcherPriority priority, params object[] args)
        {
            // Synchronous calls are not tracked, because they are never left pending once this
            // call returns.
            return _dispatcher.Invoke(method, priority, args);
        }

        /// <summary>
        /// Invokes the specified delegate synchronously with the specified arguments, at the specified <see cref="DispatcherPriority"/> and with the specified time-out, on the thread that the <see cref="Dispatcher"/> was created on.
        /// </summary>
        /// <param name="method">A delegate to a method that takes the specified arguments.</param>
        /// <param name="timeout">The amount of time to wait for the operation to complete.</param>
        /// <param name="priority">The priority that determines the order that the delegate is invoked relative to other operations in the <see cref="Dispatcher"/> queue.</param>
        /// <param name="args">An array of objects to pass as arguments to the given method. Can be <c>null</c>.</param>
        /// <returns> The return value from the delegate being invoked or <c>null</c> if the delegate has no return value.</returns>
        /// <exception cref="ObjectDisposedException">The <see cref="Dispatcher"/> has <see cref="Dispatcher.Threads"/> exiting already when calling this method.</exception>
        /// <exception cref="InvalidOperationException">The delegate was invoked from a background thread.</exception>
        /// <exception cref="System.TimeoutException">The time interval specified in the <paramref name="timeout"/> parameter elapses before the operation completes.</exception>
        public object Invoke(Delegate method, TimeSpan timeout, DispatcherPriority priority, params object[] args)
        {
            return _dispatcher.Invoke(method, timeout, priority, args);
        }

        /// <summary>
        /// Pushes a nested message loop onto the dispatcher.
        /// </summary>
        /// <param name="dispatcherFrame">The dispatcher frame</param>
        /// <exception cref="ArgumentNullException">The <paramref name="dispatcherFrame"/> is <c>null</c>.</exception>
        /// <remarks>Call <see cref="DispatcherExtensions.DoEvents(IDispatcher, DispatcherPriority, TimeSpan)"/> to invoke the dispatcher.</remarks>
        public void PushFrame(DispatcherFrame dispatcherFrame)
        {
            // The frame is checked here because the static Dispatcher.PushFrame is not given this
            // adapter's dispatcher.
            Guard.ArgumentNotNull(dispatcherFrame, "dispatcherFrame");

            // Note: We use the static Dispatcher.PushFrame here since it would be very complex to ensure this has 
            //       really been called from the thread of the Dispatcher if we would let the call
            //       go through this class here. Therefore we pass this scenario through. Because the nature it is
            //       static any Dispatcher we be able to invoke from other threads. This will only make problems if
            //       the thread calling this method has no other pending message loop at hand (we won't even notice).
            Dispatcher.PushFrame(dispatcherFrame);
        }

        /// <summary>
        /// Determines whether the calling thread is the thread associated with the dispatcher.
        /// </summary>
        /// <returns><c>True</c> if the calling thread is the same thread the Dispatcher is associated with; otherwise, <c>false</c>.</returns>
        /// <exception cref="ObjectDisposedException">The <see cref="Dispatcher"/> has <see cref="Dispatcher.Threads"/> exiting already when calling this method.</exception>
        /// <exception cref="InvalidOperationException">The delegate was invoked from a background thread.</exception>
        public bool CheckAccess()
        {
            return _dispatcher.CheckAccess();
        }

        /// <summary>
        /// Holds only operations queued through BeginInvoke, not operations queued directly on the
        /// wrapped dispatcher.
        /// </summary>
        readonly HashSet<DispatcherOperation> _pendingOperations;

        /// <summary>
        /// Aborts all pending operations in the dispatcher. This is useful for
        /// cancellation of long running processes without updates.
        /// </summary>
        public void AbortAllPendingOperations()
        {
            // The operations are copied out under the lock, and Abort is called outside it,
            // because aborting raises Aborted, and that handler takes the same lock.
            DispatcherOperation[] pendingOperations;
            lock (_pendingOperations)
                pendingOperations = _pendingOperations.Where((operation) => operation.Status == DispatcherOperationStatus.Pending).ToArray();

            // An operation that started running after the copy was taken is not affected, since
            // Abort only cancels operations that are still pending.
            foreach (var pendingOperation in pendingOperations)
                pendingOperation.Abort();
        }
    }
}
