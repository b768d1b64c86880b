/*
 * Runs background tasks first in, first out, with no more than a set number of them at once. A new
 * task is added to the queued list, and TryPerformQueuedTasks moves tasks from the front of that
 * list into the running list while free slots remain. Each finished task comes back through
 * FinishTask. FinishTask runs the caller's callback, removes the task from the running list and
 * then fills the freed slot. Both lists are also exposed through QueuedBackgroundTasksInfo, which
 * holds the limit set by Initialize.
 */
using System;
using System.Windows.Threading;
using Norlebex.General.Core;
using Norlebex.General.Presentation.Threading.Internal;
using Norlebex.General.Presentation.Collections;

namespace Norlebex.General.Presentation.Threading
{
    internal class QueuedBackgroundTasksService : IQueuedBackgroundTasksService, IQueuedBackgroundTasksInternal
    {
        const DispatcherPriority DefaultDispatchPriority = DispatcherPriority.Normal;

        readonly IBackgroundTasksService _backgroundTasksService;
        readonly QueuedBackgroundTasksInfo _queuedBackgroundTasksInfo;

        readonly BulkObservableCollection<IQueuedBackgroundTask> _queuedTasks = new BulkObservableCollection<IQueuedBackgroundTask>();
        readonly BulkObservableCollection<IQueuedBackgroundTask> _runningTasks = new BulkObservableCollection<IQueuedBackgroundTask>();
        public QueuedBackgroundTasksService(IBackgroundTasksService backgroundTasksService)
        {
            _backgroundTasksService = Guard.ArgumentNotNull(backgroundTasksService, "backgroundTasksService");

            _queuedBackgroundTasksInfo = new QueuedBackgroundTasksInfo(_queuedTasks, _runningTasks);
        }

        /// <summary>
        /// Initialises the Queued Background Tasks service.
        /// </summary>
        /// <returns>This service instance.</returns>
        public QueuedBackgroundTasksService Initialize(int maxParallelBackgroundTasksCount)
        {
            // A limit of zero or less would keep the loop in TryPerformQueuedTasks from ever
            // starting a task.
            if (maxParallelBackgroundTasksCount <= 0)
                throw new ArgumentException("The value of maxParallelBackgroundTasksCount has to be at least 1");

            _queuedBackgroundTasksInfo.Update(maxParallelBackgroundTasksCount);

            return this;
        }

        public IQueuedBackgroundTasksInfo QueuedBackgroundTasksInfo
        {
            get
            {
                return _queuedBackgroundTasksInfo;
            }
        }

        public IQueuedBackgroundTask QueueToPerformInBackground(string taskName, Func<IBackgroundTaskUpdate, object> taskHandler, Action<IFinishedBackgroundTask> callbackHandler, object taskData)
        {
            Guard.ArgumentNotNull(taskName, "taskName");
            Guard.ArgumentNotNull(taskHandler, "taskHandler");
            Guard.ArgumentNotNull(callbackHandler, "callbackHandler");

            var queuedTask = new QueuedBackgroundTask(this, taskName, taskHandler, callbackHandler, DefaultDispatchPriority, taskData);

            _queuedTasks.Add(queuedTask);
            // The task starts here at once if a slot is free; otherwise it waits until a running
            // task finishes.
            TryPerformQueuedTasks();

            return queuedTask;
        }

        void IQueuedBackgroundTasksInternal.FinishTask(QueuedBackgroundTask queuedBackgroundTask, Action<IFinishedBackgroundTask> finishCallbackHandler, IFinishedBackgroundTask task)
        {
            try
            {
                finishCallbackHandler(task);
            }
            finally
            {
                // These steps sit in finally so the slot is freed and the queue moves on even when
                // the callback throws; the exception still propagates.
                _runningTasks.Remove(queuedBackgroundTask);
                TryPerformQueuedTasks();
            }
        }

        void TryPerformQueuedTasks()
        {
            // For example, with a limit of 2, two running tasks and three queued ones, the loop
            // does not run; once one task finishes, the running count drops to 1 and exactly one
            // more task starts.
            while (_queuedTasks.Count > 0 && _runningTasks.Count < _queuedBackgroundTasksInfo.MaxParallelBackgroundTasksCount)
            {
                var queuedBackgroundTask = (QueuedBackgroundTask)_queuedTasks[0];
                // The task is removed before it is started, so it is taken from the queue only
                // once, even when it is canceled and never runs.
                _queuedTasks.RemoveAt(0);
 
                // A task canceled while queued does not use up a slot, and the loop goes on with
                // the next task.
                if (queuedBackgroundTask.StartPerformInBackground(_backgroundTasksService))
                    _runningTasks.Add(queuedBackgroundTask);
            }
        }
    }
}
