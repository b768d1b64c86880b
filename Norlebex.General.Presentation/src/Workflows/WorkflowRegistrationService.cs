/*
 * Tracks running workflows in a list: registering adds one and returns a handle whose disposal
 * removes it, and each change refreshes a shared info object and raises
 * WorkflowRegistrationInfoUpdated when that object reports a change.
 */
using Norlebex.General.Core;
using Norlebex.General.Presentation.Workflows.Internal;

using System;
using System.Collections.Generic;

namespace Norlebex.General.Presentation.Workflows
{
    internal class WorkflowRegistrationService : IWorkflowRegistrationManagement, IWorkflowRegistrationService
    {
        private readonly List<IWorkflow> _runningWorkflows = new List<IWorkflow>();
        private readonly WorkflowRegistrationInfo _workflowRegistrationInfo = new WorkflowRegistrationInfo();

        public IDisposable RegisterRunningWorkflow(IWorkflow workflow)
        {
            Guard.ArgumentNotNull(workflow, nameof(workflow));

            // Contains uses Equals, so the same instance cannot be registered again until its
            // handle is disposed.
            if (_runningWorkflows.Contains(workflow))
                throw new InvalidOperationException("Workflow can only be registered once at a time");

            _runningWorkflows.Add(workflow);
            UpdateInfo();

            // The handle unregisters this exact workflow; if it is already gone,
            // UnregisterRunningWorkflow throws.
            return new DelegateDisposable(() => UnregisterRunningWorkflow(workflow));
        }

        public IWorkflowRegistrationInfo WorkflowRegistrationInfo
        {
            get { return _workflowRegistrationInfo; }
        }

        public event EventHandler WorkflowRegistrationInfoUpdated;

        public IWorkflow[] GetRunningWorkflows()
        {
            // Returns a copy, so callers cannot change the tracked list.
            return _runningWorkflows.ToArray();
        }

        private void UpdateInfo()
        {
            // Update's result gates the event, so unchanged info raises nothing.
            if (_workflowRegistrationInfo.Update(_runningWorkflows))
            {
                WorkflowRegistrationInfoUpdated.Notify(this, EventArgs.Empty);
            }
        }

        private void UnregisterRunningWorkflow(IWorkflow workflow)
        {
            if (!_runningWorkflows.Contains(workflow))
                throw new InvalidOperationException("Workflow already unregistered. Unregistering twice is not supported!");

            _runningWorkflows.Remove(workflow);
            UpdateInfo();
        }
    }
}
