/*
 * Describes a task that observers watch through property change events: its state, its progress,
 * its running time and a way to request cancellation.
 */
using System;
using System.ComponentModel;

namespace Norlebex.General.Presentation.Threading.Tasks
{
    public interface ITask : INotifyPropertyChanged
    {
        string Name { get; }

        TaskState State { get; }

        object CurrentInfo { get; }

        double PercentageFinished { get; }

        TimeSpan ExecutionTime { get; }

        void RequestCancel();
    }
}
