using System;

namespace Norlebex.General.Presentation.Workflows
{
    /// <summary>
    /// A screen a workflow shows; disposing it closes it.
    /// </summary>
    public interface IWorkflowScreen : IDisposable
    {
    }
}
