/*
 * Contract for watching background tasks start and end, for starting shutdown, and for asking
 * whether it began.
 */
using System;
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Threading
{
    public interface IBackgroundTasksServiceManagement
    {
        event EventHandler<EventArgs<IBackgroundTask>> TaskStarted;

        event EventHandler<EventArgs<IBackgroundTask>> TaskEnded;

        bool IsShutdownInitiated { get; }

        void InitializeShutdown();
    }
}
