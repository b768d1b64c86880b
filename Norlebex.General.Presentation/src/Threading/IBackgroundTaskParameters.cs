/*
 * Everything needed to start a background task: name, handler producing a result, finishing
 * callback and data.
 */
using System;

namespace Norlebex.General.Presentation.Threading
{
    public interface IBackgroundTaskParameters
    {
        string TaskName { get; }

        Func<IBackgroundTaskUpdate, object> TaskHandler { get; }

        Action<IFinishedBackgroundTask> CallbackHandler { get; }

        object TaskData { get; }
    }
}
