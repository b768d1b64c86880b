/*
 * Creates workflows by resolving them from an injected container and opens child workflow
 * contexts, each built over a fresh child container from that same container.
 */
using Norlebex.General.Core;
using Norlebex.General.Presentation.Workflows.Internal;

namespace Norlebex.General.Presentation.Workflows
{
    internal class ChildWorkflowFactory : IChildWorkflowFactory
    {
        public interface IContainer
        {
            T Resolve<T>();
            ChildWorkflowContext.IContainer CreateChildContainer();
        }

        private readonly IContainer _container;

        public ChildWorkflowFactory(IContainer container)
        {
            _container = Guard.ArgumentNotNull(container, "container");
        }

        public TWorkflow CreateWorkflow<TWorkflow>()
            where TWorkflow : IWorkflow
        {
            return _container.Resolve<TWorkflow>();
        }

        public IChildWorkflowContext CreateChildWorkflowContext()
        {
            // The new context takes the child container and disposes it when the context is
            // disposed.
            return new Internal.ChildWorkflowContext(_container.CreateChildContainer());
        }
    }
}
