/*
 * The running workflows and their count, with property change events so that bound views can
 * refresh.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Norlebex.General.Presentation.Workflows
{
    public interface IWorkflowRegistrationInfo : INotifyPropertyChanged
    {
        IEnumerable<IWorkflow> RunningWorkflows { get; }

        int RunningWorkflowsCount { get; }
    }
}
