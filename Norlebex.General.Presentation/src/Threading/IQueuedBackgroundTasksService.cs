using System;

namespace Norlebex.General.Presentation.Threading
{
    /// <summary>
    /// Runs background tasks, no more than a maximum number at a time.
    /// </summary>
    public interface IQueuedBackgroundTasksService
    {
        IQueuedBackgroundTasksInfo QueuedBackgroundTasksInfo { get; }

        IQueuedBackgroundTask QueueToPerformInBackground(string taskName, Func<IBackgroundTaskUpdate, object> taskHandler, Action<IFinishedBackgroundTask> callbackHandler, object taskData);
    }
}
