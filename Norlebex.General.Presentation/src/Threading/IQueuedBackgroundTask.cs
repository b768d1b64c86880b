using System.Windows.Threading;

namespace Norlebex.General.Presentation.Threading
{
    /// <summary>
    /// A background task waiting for a free slot, or running.
    /// </summary>
    public interface IQueuedBackgroundTask : IBackgroundTaskParameters
    {
        DispatcherPriority DispatcherPriority { get; }

        bool HasStarted { get; }

        IBackgroundTask MappedBackgroundTask { get; }

        void AllowCanceling();
    }
}
