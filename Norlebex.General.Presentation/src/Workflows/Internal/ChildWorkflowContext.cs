/*
 * Wraps one container as a scoped workflow context: it registers itself in that container as the
 * workflow factory, takes controller instances as singletons, resolves workflows from it and
 * disposes the container on Dispose, while nested contexts build on child containers.
 */
using Norlebex.General.Core;

using System;

namespace Norlebex.General.Presentation.Workflows.Internal
{
    internal sealed class ChildWorkflowContext : IChildWorkflowContext, IDisposable
    {
        public interface IContainer : IDisposable
        {
            void RegisterExternallyControlled(IChildWorkflowFactory workflowFactory);
            void RegisterSingletonInstance<T>(T instance);
            T Resolve<T>();
            IContainer CreateChildContainer();
        }

        private readonly IContainer _container;

        public ChildWorkflowContext(IContainer container)
        {
            _container = Guard.ArgumentNotNull(container, "container");

            // Makes this context the factory handed to anything resolved from this container that
            // depends on IChildWorkflowFactory.
            _container.RegisterExternallyControlled(this);
        }

        public void RegisterController<TController>(TController controller)
        {
            // Controllers must be registered before resolving the workflows that use them.
            _container.RegisterSingletonInstance(controller);
        }

        #region IChildWorkflowContext
        public void Dispose()
        {
            _container.Dispose();
        }
        #endregion

        #region IChildWorkflowFactory
        public TWorkflow CreateWorkflow<TWorkflow>()
            where TWorkflow : IWorkflow
        {
            return _container.Resolve<TWorkflow>();
        }
        #endregion

        public IChildWorkflowContext CreateChildWorkflowContext()
        {
            return new ChildWorkflowContext(_container.CreateChildContainer());
        }
    }
}
