using System;

namespace Norlebex.General.Presentation.Workflows
{
    public interface IWorkflowRegistrationManagement
    {
        /// <summary>
        /// Registers a running workflow until the returned object is disposed.
        /// </summary>
        IDisposable RegisterRunningWorkflow(IWorkflow workflow);
    }
}
