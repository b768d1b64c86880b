/*
 * Gives the running-workflow info, an event raised when it updates, and the running workflows as
 * an array.
 */
using System;

namespace Norlebex.General.Presentation.Workflows
{
    public interface IWorkflowRegistrationService
    {
        IWorkflowRegistrationInfo WorkflowRegistrationInfo { get; }

        event EventHandler WorkflowRegistrationInfoUpdated;

        IWorkflow[] GetRunningWorkflows();
    }
}
