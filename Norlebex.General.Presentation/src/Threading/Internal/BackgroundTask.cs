using System;
using System.Threading;
using System.Windows.Threading;
using Norlebex.General.Core;
using Norlebex.General.Presentation.Threading.Tasks;

namespace Norlebex.General.Presentation.Threading.Internal
{
    internal sealed class BackgroundTask : Task, IBackgroundTask, IFinishedBackgroundTask, IBackgroundTaskUpdate
    {
        private readonly Func<IBackgroundTaskUpdate, object> _taskHandler;
        /// <summary>
        /// The handler that is actually run is a wrapper around this one, so a failure is recorded
        /// before it reaches EndInvoke.
        /// </summary>
        private readonly Func<IBackgroundTaskUpdate, object> _originalTaskHandler;
        private readonly Action<IFinishedBackgroundTask> _callbackHandler;
        private readonly object _taskData;
        private readonly DispatcherPriority _dispatcherPriority;

        private IAsyncResult _asyncResult;

        private volatile bool _isDispatched;
        private volatile bool _exceptionOccured;

        /// <summary>
        /// This is a manual reset event, so once it is set, every present and future call to
        /// WaitUntilTaskIsFinished returns at once.
        /// </summary>
        private readonly ManualResetEvent _hasFinishedEvent = new ManualResetEvent(false);

        internal BackgroundTask(string name,
                                Func<IBackgroundTaskUpdate, object> originalTaskHandler, 
                                Action<IFinishedBackgroundTask> callbackHandler, 
                                DispatcherPriority dispatcherPriority,
                                object taskData)
            : base(name)
        {
            _originalTaskHandler = Guard.ArgumentNotNull(originalTaskHandler, "originalTaskHandler");
            _callbackHandler = Guard.ArgumentNotNull(callbackHandler, "callbackHandler");

            _taskHandler = RunOriginalTaskHandler;
            _dispatcherPriority = dispatcherPriority;
            _taskData = taskData;
        }

        public void StartInBackground(AsyncCallback finishedCallback)
        {
            if (_asyncResult != null)
                throw new InvalidOperationException("Already Started");

            // This uses asynchronous delegate invocation (BeginInvoke) on a thread-pool thread,
            // which the .NET Framework supports but .NET Core does not. The task itself is passed
            // as the state object. A handler can finish before BeginInvoke returns, so the result
            // is also kept when the finished callback runs, before EndTask may need it.
            _asyncResult = _taskHandler.BeginInvoke(this, result => { _asyncResult = result; finishedCallback(result); }, this);
        }

        public void Finish(IDispatcher dispatcher)
        {
            Guard.ArgumentNotNull(dispatcher, "dispatcher");

            // after this operation we are allowed to notify the other components that the background task has been finished
            try
            {
                // The event is set in finally, so waiters are released even if the base Finish
                // throws; the callback is not queued in that case.
                Finish();
            }
            finally
            {
                _hasFinishedEvent.Set();
            }

            // The callback runs later on the dispatcher thread, where it is expected to call
            // EndTask to receive the result or the exception.
            dispatcher.BeginInvoke(_callbackHandler, _dispatcherPriority, this);
        }

        public void WaitUntilTaskIsFinished()
        {
            _hasFinishedEvent.WaitOne();
        }


        [System.Diagnostics.DebuggerStepThrough]
        public object EndTask()
        {
            // This marks the task as dispatched before EndInvoke, which rethrows any exception
            // from the handler.
            _isDispatched = true;
            return _taskHandler.EndInvoke(_asyncResult);
        }


        [System.Diagnostics.DebuggerStepThrough]
        public TResult EndTask<TResult>() 
        {
            // The cast throws if the handler returned a value of another type, or if it returned
            // null for a value type.
            return (TResult) EndTask();
        }

        public bool ExceptionOccured
        {
            get { return _exceptionOccured; }
        }

        public object TaskData
        {
            get { return _taskData; }
        }

        public bool IsDispatched()
        {
            return _isDispatched;
        }

        /// <summary>
        /// Runs the original task handler and records whether an exception occurred before rethrowing it.
        /// </summary>
        /// <param name="taskUpdate">The task update/</param>
        [System.Diagnostics.DebuggerStepThrough]
        private object RunOriginalTaskHandler(IBackgroundTaskUpdate taskUpdate)
        {
            try
            {
                return _originalTaskHandler(taskUpdate);
            }
            catch
            {
                // The flag is set on the worker thread before the exception is stored for
                // EndInvoke, so it is already true when the callback runs.
                _exceptionOccured = true;
                throw;
            }
        }
    }
}
