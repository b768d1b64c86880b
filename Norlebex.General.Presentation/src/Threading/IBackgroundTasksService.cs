using System;

namespace Norlebex.General.Presentation.Threading
{
    /// <summary>
    /// Runs handlers on background threads and hands their results to callbacks on the UI thread.
    /// </summary>
    public interface IBackgroundTasksService
    {
        IBackgroundTask PerformInBackground(string taskName, Func<IBackgroundTaskUpdate, object> taskHandler, Action<IFinishedBackgroundTask> callbackHandler, object taskData);

        IBackgroundTask PerformInBackground(IBackgroundTaskParameters taskForBackgroundTaskService);

        int RunningBackgroundTasksCount { get; }

        event EventHandler RunningBackgroundTasksCountChanged;

        void RequestCancelForAllRunningTasks();
    }
}
