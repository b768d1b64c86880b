/*
 * Creates workflows by resolving them from an injected container, whose nested interface limits it
 * to a single generic Resolve call.
 */
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Workflows
{
    internal class WorkflowFactory : IWorkflowFactory
    {
        public interface IContainer
        {
            T Resolve<T>();
        }

        private readonly IContainer _container;

        public WorkflowFactory(IContainer container)
        {
            // Guard returns the checked container, so a null container fails at construction.
            _container = Guard.ArgumentNotNull(container, "container");
        }

        public TWorkflow CreateWorkflow<TWorkflow>()
            where TWorkflow : IWorkflow
        {
            return _container.Resolve<TWorkflow>();
        }
    }
}
