/*
 * Holds a snapshot of the running workflows and their count, raising PropertyChanged for each of
 * the two values that Update changes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Workflows.Internal
{
    public class WorkflowRegistrationInfo : IWorkflowRegistrationInfo, INotifyPropertyChanged
    {
        private int _runningWorkflowsCount;
        private IEnumerable<IWorkflow> _runningWorkflows;

        public bool Update(IEnumerable<IWorkflow> runningWorkflows)
        {
            var result = PropertyChanged.ChangeAndNotify(ref _runningWorkflows, runningWorkflows, this, p => p.RunningWorkflows);
            // The call sits left of the || so it always runs, updating and notifying the count
            // even when the list already changed; Update returns true if either value changed, and
            // Count() enumerates the whole sequence.
            return PropertyChanged.ChangeAndNotify(ref _runningWorkflowsCount, runningWorkflows.Count(), this, p => p.RunningWorkflowsCount) || result;
        }

        public IEnumerable<IWorkflow> RunningWorkflows
        {
            get
            {
                return _runningWorkflows;
            }
        }

        public int RunningWorkflowsCount
        {
            get
            {
                return _runningWorkflowsCount;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
