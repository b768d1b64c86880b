namespace Norlebex.General.Presentation.Threading
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows.Threading;
    using Norlebex.General.Core;
    using Norlebex.General.Core.Collections;
    using Norlebex.General.Presentation.Threading.Internal;

    internal sealed class BackgroundTasksService : IDisposable, IBackgroundTasksServiceManagement, IBackgroundTasksService
    {
        #region Constructors

        /// <summary>
        ///    Initializes a new instance of the <see cref="BackgroundTasksService"/> class. 
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="logService">The log service.</param>
        /// <exception cref="ArgumentNullException">if <paramref name="dispatcher"/> is null.</exception>
        /// <exception cref="ArgumentNullException">if <paramref name="logService"/> is null.</exception>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Base class will handle it.")]
        public BackgroundTasksService(IDispatcher dispatcher, IBackgroundTasksLogService logService)
        {
            _dispatcher = Guard.ArgumentNotNull(dispatcher, "dispatcher");
            _logService = Guard.ArgumentNotNull(logService, "logService");
        }

        #endregion

        #region Methods

        /// <summary>
        ///    Registers a background task for execution.
        /// </summary>
        /// <param name="taskName">The name of the background task.</param>
        /// <param name="taskHandler">
        ///   The handler for the task that will be executed in a separate(background) thread.
        ///   The parameter is the taskData passed to <see cref="IBackgroundTasksService.PerformInBackground(string,System.Func{Norlebex.General.Presentation.Threading.IBackgroundTaskUpdate,object},System.Action{Norlebex.General.Presentation.Threading.IFinishedBackgroundTask},object)"/>.
        ///    </param>
        /// <param name="callbackHandler">
        ///   The handler for the event that the task has been ended.
        ///   The parameter passed is <see cref="IFinishedBackgroundTask"/>.
        /// </param>
        /// <param name="taskData">The data for the handler to be executed. Can be null.</param>
        /// <returns>
        ///   The task that can be used to wait until the background task is ready or not.
        /// </returns>
        /// <exception cref="ArgumentNullException">if <paramref name="taskHandler"/> is null.</exception>
        /// <exception cref="ArgumentNullException">if <paramref name="callbackHandler"/> is null.</exception>
        public IBackgroundTask PerformInBackground(string taskName, Func<IBackgroundTaskUpdate, object> taskHandler, Action<IFinishedBackgroundTask> callbackHandler, object taskData)
        {
            // Arguments are checked before the shutdown test, so bad arguments still throw during
            // shutdown.
            Guard.ArgumentNotNullOrEmpty(taskName, "taskName");
            Guard.ArgumentNotNull(taskHandler, "taskHandler");
            Guard.ArgumentNotNull(callbackHandler, "callbackHandler");

            var backgroundTask = new BackgroundTask(taskName, taskHandler, callbackHandler, DispatcherPriority.Normal, taskData);

            // During shutdown the task is returned but never started or registered, and its
            // callback never runs.
            if (IsShutdownInitiated)
            {
                _logService.DebugFormat("Shutdown initiated. Task '{0}' ignored.", taskName);
                return backgroundTask;
            }

            _logService.DebugFormat("Start task '{0}' in background.", taskName);
            // Registered before starting so a task finishing at once can already be unregistered.
            RegisterRunningTask(backgroundTask);

            try
            {
                // Start async operation:
                backgroundTask.StartInBackground(BackgroundTaskFinished);
            }
            catch
            {
                // If starting throws the task is removed again so the count does not stay raised.
                UnregisterRunningTask(backgroundTask);
                throw;
            }

            return backgroundTask;
        }

        /// <inheritdoc cref="IBackgroundTasksService.PerformInBackground(IBackgroundTaskParameters)"/>
        public IBackgroundTask PerformInBackground(IBackgroundTaskParameters taskForBackgroundTaskService)
        {
            return PerformInBackground(taskForBackgroundTaskService.TaskName, taskForBackgroundTaskService.TaskHandler, taskForBackgroundTaskService.CallbackHandler, taskForBackgroundTaskService.TaskData);
        }

        /// <summary>
        /// Is raised, if a task has been started.
        /// </summary>
        public event EventHandler<EventArgs<IBackgroundTask>> TaskStarted;

        /// <summary>
        /// Is raised, if a task has ended.
        /// </summary>
        public event EventHandler<EventArgs<IBackgroundTask>> TaskEnded;

        /// <summary>
        /// Gets a value that indicates whether service is shutting down.
        /// Can be used by running background tasks to stop their work.
        /// </summary>
        public bool IsShutdownInitiated { get; private set; }

        /// <summary>
        ///    Initiates the shutdown; no more tasks will be started.
        /// </summary>
        public void InitializeShutdown()
        {
            _logService.Debug("InitializeShutdown requested. No more tasks will be started anymore.");
            IsShutdownInitiated = true;
        }

        #endregion

        #region Private Methods

        /// <summary>
        ///   Callback-Method called, when a background task is finished.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "May occur if a background task has thrown an exception.")]
        private void BackgroundTaskFinished(IAsyncResult result)
        {
            // The async state must be the BackgroundTask itself, as the cast shows.
            var backgroundTask = (BackgroundTask)result.AsyncState;
            try
            {
                _logService.DebugFormat("Dispatch finishing of task '{0}'.", backgroundTask.Name);
                backgroundTask.Finish(_dispatcher);
            }
            catch (Exception dispatchingException)
            {
                _logService.Error("Finish dispatching failed.", dispatchingException);

                // The finishing could not be dispatched, just remove from running tasks:
            }
            finally
            {
                // Runs even when finishing failed, so a task never stays counted as running.
                UnregisterRunningTask(backgroundTask);
            }

            _logService.DebugFormat("Task '{0}' has been ended.", backgroundTask.Name);
        }

        /// <summary>
        /// Registers the running task.
        /// </summary>
        /// <param name="backgroundTask">The background task.</param>
        private void RegisterRunningTask(BackgroundTask backgroundTask)
        {
            lock (_lockObject)
            {
                _runningTasks.Add(backgroundTask);
            }

            // Events are raised outside the lock so handlers cannot deadlock against it.
            TaskStarted.Notify(this, new EventArgs<IBackgroundTask>(backgroundTask));
            DispatchRaiseRunningBackgroundTasksCountChanged();
        }

        /// <summary>
        /// Unregisters the running task.
        /// </summary>
        /// <param name="backgroundTask">The background task.</param>
        private void UnregisterRunningTask(BackgroundTask backgroundTask)
        {
            lock (_lockObject)
            {
                _runningTasks.Remove(backgroundTask);
            }

            TaskEnded.Notify(this, new EventArgs<IBackgroundTask>(backgroundTask));
            DispatchRaiseRunningBackgroundTasksCountChanged();
        }
        #endregion

        #region IBackgroundTasksServiceStatus Members

        /// <summary>
        /// Dispatches raise of <see cref="RunningBackgroundTasksCountChanged"/> event.
        /// </summary>
        private void DispatchRaiseRunningBackgroundTasksCountChanged()
        {
            // Coalesced through one dispatch record, so several register or unregister calls can
            // raise one count-changed event.
            _dispatcher.DispatchActionOnce(_dispatchRecord, DispatchReason.DataChange, RaiseRunningBackgroundTasksCountChanged);
        }

        /// <summary>
        /// Raises the <see cref="IBackgroundTasksServiceStatus.RunningBackgroundTasksCountChanged"/> event.
        /// </summary>
        private void RaiseRunningBackgroundTasksCountChanged()
        {
            RunningBackgroundTasksCountChanged.Notify(this, System.EventArgs.Empty);
        }

        #endregion

        #region IBackgroundTasksService Members

        /// <summary>
        ///   Gets the number of running background tasks.
        /// </summary>
        /// <value>The number of running background tasks.</value>
        public int RunningBackgroundTasksCount
        {
            get { lock (_lockObject) { return _runningTasks.Count; } }
        }

        /// <summary>
        ///    Is raised, if <see cref="IBackgroundTasksService.RunningBackgroundTasksCount"/> is changed.
        /// </summary>
        public event EventHandler RunningBackgroundTasksCountChanged;

        /// <summary>
        ///   Request cancel for all running tasks.
        /// </summary>
        public void RequestCancelForAllRunningTasks()
        {
            // Cancellation is only requested; tasks keep running until their handlers check it.
            lock (_lockObject)
            {
                _runningTasks.Foreach(task => task.RequestCancel());
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Takes care that all running background tasks are finished before exit.
        /// </summary>
        public void Dispose()
        {
            // A second call returns at once.
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            IsShutdownInitiated = true;

            BackgroundTask[] runningTasks;
            lock (_lockObject)
            {
                // The list is copied and cleared under the lock, then waited on outside it, so
                // finishing tasks can still take the lock without deadlock.
                runningTasks = _runningTasks.Cast<BackgroundTask>().ToArray();
                // Tasks cleared here are removed again on finish without harm since Remove on a
                // missing item does nothing.
                _runningTasks.Clear();
            }

            if (runningTasks.Length > 0)
            {
                _logService.DebugFormat("Going to wait for {0} running background tasks.", runningTasks.Length);

                foreach (var backgroundTask in runningTasks)
                {
                    backgroundTask.RequestCancel();

                    _logService.DebugFormat("Wait for task '{0}'.", backgroundTask.Name);
                    // Blocks the calling thread until each task ends in turn; calling this from
                    // the thread the finish step is dispatched to could wait forever.
                    backgroundTask.WaitUntilTaskIsFinished();
                }
            }

            _logService.Debug("Service disposed.");
        }
        #endregion

        #region Fields

        private const DispatcherPriority DefaultDispatchPriority = DispatcherPriority.Normal;
        private readonly DispatchRecord _dispatchRecord = new DispatchRecord();
        private readonly List<BackgroundTask> _runningTasks = new List<BackgroundTask>();
        private readonly object _lockObject = new object();
        private readonly IDispatcher _dispatcher;
        private readonly IBackgroundTasksLogService _logService;
        private bool _isDisposed;

        #endregion
    }
}
