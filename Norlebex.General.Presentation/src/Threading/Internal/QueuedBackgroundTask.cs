/*
 * Holds a task's handler, callback, data and name while it waits in the queue, and later links it
 * to the background task that the service starts for it. StartPerformInBackground gives the
 * background service OnBackgroundTaskFinished in place of the caller's callback. That way each
 * completion goes back through the owning queue's FinishTask, which runs the caller's
 * CallbackHandler and then frees a running slot. AllowCanceling works both before and after the
 * start.
 */
using System;
using System.Windows.Threading;
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Threading.Internal
{
    internal class QueuedBackgroundTask : IQueuedBackgroundTask
    {
        readonly IQueuedBackgroundTasksInternal _queuedBackgroundTasksInternal;
        /// <summary>
        /// Stays null until StartPerformInBackground succeeds, so HasStarted and
        /// MappedBackgroundTask both read their state from it.
        /// </summary>
        IBackgroundTask _backgroundTask;
        bool _allowCanceling;

        internal QueuedBackgroundTask(IQueuedBackgroundTasksInternal queuedBackgroundTasksInternal, string taskName, 
                                      Func<IBackgroundTaskUpdate, object> taskHandler, 
                                      Action<IFinishedBackgroundTask> callbackHandler, 
                                      DispatcherPriority dispatcherPriority,
                                      object taskData)
        {
            _queuedBackgroundTasksInternal = queuedBackgroundTasksInternal;
            TaskName = taskName;
            TaskHandler = taskHandler;
            CallbackHandler = callbackHandler;
            DispatcherPriority = dispatcherPriority;
            TaskData = taskData;
        }

        public Func<IBackgroundTaskUpdate, object> TaskHandler { get; private set; }

        public Action<IFinishedBackgroundTask> CallbackHandler { get; private set; }

        public object TaskData { get; private set; }

        public DispatcherPriority DispatcherPriority { get; private set; }

        public string TaskName { get; private set; }

        public bool HasStarted
        {
            get { return _backgroundTask != null; }
        }

        public IBackgroundTask MappedBackgroundTask
        {
            get { return _backgroundTask; }
        }

        public void AllowCanceling()
        {
            _allowCanceling = true;
            
            // Only a started task has a background task to cancel; for a task still waiting, the
            // flag alone keeps it from ever starting.
            if (_backgroundTask != null)
                _backgroundTask.RequestCancel();
        }

        public bool StartPerformInBackground(IBackgroundTasksService backgroundTasksService)
        {
            Guard.ArgumentNotNull(backgroundTasksService, "backgroundTasksService");

            // A task canceled while still queued returns false, so the queue drops it instead of
            // adding it to the running tasks.
            if (!_allowCanceling)
            {
                _backgroundTask = backgroundTasksService.PerformInBackground(TaskName, 
                                                TaskHandler, 
                                                OnBackgroundTaskFinished,
                                                TaskData);
                return true;
            }

            return false;
        }

        void OnBackgroundTaskFinished(IFinishedBackgroundTask finishedTask)
        {
             // The queue runs the caller's callback first and then releases this task's slot.
             _queuedBackgroundTasksInternal.FinishTask(this, CallbackHandler, finishedTask);
        }
    }
}
