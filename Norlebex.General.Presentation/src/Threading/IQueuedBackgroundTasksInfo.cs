/*
 * Read-only, change-notifying view of the task queue, giving the parallel limit and the waiting
 * and running tasks as live collections.
 */
using System.ComponentModel;
using Norlebex.General.Presentation.Collections;

namespace Norlebex.General.Presentation.Threading
{
    public interface IQueuedBackgroundTasksInfo : INotifyPropertyChanged
    {
        int MaxParallelBackgroundTasksCount { get; }

        IReadOnlyObservableCollection<IQueuedBackgroundTask> QueuedTasks { get; }

        IReadOnlyObservableCollection<IQueuedBackgroundTask> RunningTasks { get; }
    }
}
