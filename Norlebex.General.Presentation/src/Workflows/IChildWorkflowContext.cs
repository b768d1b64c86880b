using System;

namespace Norlebex.General.Presentation.Workflows
{
    /// <summary>
    /// A scope with its own child container, in which workflows and their controllers live.
    /// </summary>
    public interface IChildWorkflowContext : IChildWorkflowFactory, IDisposable
    {
        void RegisterController<TController>(TController controller);
    }
}
