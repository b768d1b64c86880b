/*
 * Internal contract through which a queued task reports finishing, along with its callback and
 * result.
 */
using System;

namespace Norlebex.General.Presentation.Threading.Internal
{
    internal interface IQueuedBackgroundTasksInternal
    {
        void FinishTask(QueuedBackgroundTask queuedBackgroundTask, Action<IFinishedBackgroundTask> finishCallbackHandler, IFinishedBackgroundTask task);
    }
}
