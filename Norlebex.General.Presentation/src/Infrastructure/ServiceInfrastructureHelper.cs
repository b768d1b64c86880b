using System;
using Norlebex.General.Core;
using Norlebex.General.Presentation.Infrastructure.Internal;
using Norlebex.General.Presentation.Threading;
using Norlebex.General.Presentation.Workflows;
using Norlebex.General.Presentation.Workflows.Internal;
using ChildWorkflowFactoryContainerAbstraction = Norlebex.General.Presentation.Workflows.Internal.ChildWorkflowContext.IContainer;

namespace Norlebex.General.Presentation.Infrastructure
{
	/// <summary>
	/// A helper class for services related to infrastructure.
	/// </summary>
	public static class ServiceInfrastructureHelper
	{
		#region Background tasks

		/// <summary>
		/// The log category the <see cref="BackgroundTasksService" /> class uses for reporting log events.
		/// </summary>
		public const string BackgroundTasksServiceLogCategory = "UiFramework.Threading.BackgroundTasksService";

		/// <summary>
		/// Registers the default background tasks service.
		/// </summary>
		/// <typeparam name="TLogService">the directly used type of the log service</typeparam>
		/// <param name="container">the container to register the service to</param>
		/// <remarks>
		/// <para>The following interfaces will be registered to this service:</para>
		/// <para>- BackgroundTasksService (singleton)</para>
		/// <para>- IBackgroundTasksLogService (singleton)</para>
		/// <para>- IBackgroundTasksService</para>
		/// <para>- IBackgroundTasksServiceManagement</para>
		/// </remarks>
		public static void RegisterBackgroundTasksService<TLogService>(this IDependencyInjectionContainer container)
			where TLogService : IBackgroundTasksLogService
		{
			Guard.ArgumentNotNull(container, "container");

			// The concrete type is registered as a singleton. The interface mappings below point
			// at this type, not at a separate instance.
			container.RegisterSingleton<BackgroundTasksService>();
			// The caller picks the log implementation. The constraint ensures it implements
			// IBackgroundTasksLogService.
			container.RegisterSingleton<IBackgroundTasksLogService, TLogService>();
			container.RegisterType<IBackgroundTasksService, BackgroundTasksService>();
			container.RegisterType<IBackgroundTasksServiceManagement, BackgroundTasksService>();
		}

		/// <summary>
		/// Registers a background tasks service with the specified parallel operations count.
		/// </summary>
		/// <param name="container">the container to register the service to</param>
		/// <param name="maxParallelBackgroundTasksCount">the maximum count of parallel background tasks, which should be started by this service</param>
		public static void RegisterQueuedBackgroundTasksService(this IDependencyInjectionContainer container, int maxParallelBackgroundTasksCount)
		{
			Guard.ArgumentNotNull(container, "container");

			// The callback gets the created service. The limit is captured when this registers and
			// is passed to Initialize unchecked, so a zero or negative value reaches the service
			// as is.
			container.RegisterSingleton<IQueuedBackgroundTasksService, QueuedBackgroundTasksService>(service =>
			{
				service.Initialize(maxParallelBackgroundTasksCount);
			});
		}

		/// <summary>
		/// Registers a background tasks service with the specified parallel operations count.
		/// </summary>
		/// <param name="container">the container to register the service to</param>
		/// <param name="instanceName">the name of the instance</param>
		/// <param name="maxParallelBackgroundTasksCount">the maximum count of parallel background tasks, which should be started by this service</param>
		public static void RegisterQueuedBackgroundTasksService(this IDependencyInjectionContainer container, string instanceName,
			int maxParallelBackgroundTasksCount)
		{
			Guard.ArgumentNotNull(container, "container");
			// Each name can hold its own queued service with its own limit next to the unnamed
			// one. An empty or null name is rejected.
			Guard.ArgumentNotNullOrEmpty(instanceName, "instanceName");

			container.RegisterSingleton<IQueuedBackgroundTasksService, QueuedBackgroundTasksService>(instanceName, service =>
			{
				service.Initialize(maxParallelBackgroundTasksCount);
			});
		}

		#endregion

		#region Workflow

		/// <summary>
		/// Registers the default implementation of workflow infrastructure.
		/// </summary>
		/// <param name="container">the container to register the service to</param>
		/// <remarks>
		/// <para>The following interfaces will be registered to the implementation:</para>
		/// <para>- WorkflowRegistrationService (singleton)</para>
		/// <para>- IWorkflowRegistrationManagement (singleton)</para>
		/// <para>- IWorkflowRegistrationService (singleton)</para>
		/// <para>- IWorkflowFactory (singleton)</para>
		/// <para>- IChildWorkflowFactory (singleton)</para>
		/// <para></para>
		/// <para>WorkflowFactory will get its container and a <see cref="IFlowCoordinator" /> from the container.</para>
		/// <para>ChildWorkflowFactory will get its container and all <see cref="IChildFlowCoordinator" />s (!) from the container.</para>
		/// <para></para>
		/// <para>Some related services should be registered to the container before this service:</para>
		/// <para>- IMessenger</para>
		/// <para>- IRegionManager</para>
		/// </remarks>
		public static void RegisterWorkflowInfrastructure(this IDependencyInjectionContainer container)
		{
			Guard.ArgumentNotNull(container, "container");

			// register service
			container.RegisterSingleton<WorkflowRegistrationService>();
			// Both interfaces map to the singleton concrete type registered just above.
			container.RegisterType<IWorkflowRegistrationManagement, WorkflowRegistrationService>();
			container.RegisterType<IWorkflowRegistrationService, WorkflowRegistrationService>();

			// register workflow factory
			container.RegisterSingletonInstance<WorkflowFactory.IContainer>(new WorkflowFactoryContainer(container));
			// The factory takes its IContainer from the wrapper registered above. That wrapper
			// resolves from this same container, not from a child.
			container.RegisterSingleton<IWorkflowFactory, WorkflowFactory>();

			// register child workflow factory
			container.RegisterSingletonInstance<ChildWorkflowFactory.IContainer>(new ChildWorkflowFactoryContainer(container));
			// This wrapper also creates child containers. Each child is wrapped in a
			// ChildWorkflowContextContainer.
			container.RegisterSingleton<IChildWorkflowFactory, ChildWorkflowFactory>();
		}

		#endregion
	}
}

namespace Norlebex.General.Presentation.Infrastructure.Internal
{
	/// <summary>
	/// Wrapper to resolve a child container.
	/// </summary>
	public class WorkflowFactoryContainer : WorkflowFactory.IContainer
	{
		/// <summary>
		/// Initializes the container.
		/// </summary>
		/// <param name="container">the container to wrap</param>
		public WorkflowFactoryContainer(IDependencyInjectionContainer container)
		{
			// There is no null check here. A null container fails only on the first Resolve.
			_container = container;
		}

		/// <summary>
		/// Resolves an instance of the default requested Type or interface.
		/// </summary>
		/// <typeparam name="T">The Type to resolve.</typeparam>
		/// <returns>The child container with registered instances.</returns>
		T WorkflowFactory.IContainer.Resolve<T>()
		{
			return _container.Resolve<T>();
		}

		/// <summary>
		/// The container to wrap.
		/// </summary>
		private readonly IDependencyInjectionContainer _container;
	}

	/// <summary>
	/// Wrapper to resolve a child container.
	/// </summary>
	public class ChildWorkflowFactoryContainer : ChildWorkflowFactory.IContainer
	{
		/// <summary>
		/// Initializes the container.
		/// </summary>
		/// <param name="container">the container to wrap</param>
		public ChildWorkflowFactoryContainer(IDependencyInjectionContainer container)
		{
			_container = container;
		}

		/// <summary>
		/// Resolves an instance of the default requested Type or interface.
		/// </summary>
		/// <typeparam name="T">The Type to resolve.</typeparam>
		/// <returns>The child container with registered instances.</returns>
		T ChildWorkflowFactory.IContainer.Resolve<T>()
		{
			return _container.Resolve<T>();
		}

		/// <summary>
		/// Creates a child container.
		/// </summary>
		/// <returns>The child container with registered instances.</returns>
		ChildWorkflowFactoryContainerAbstraction ChildWorkflowFactory.IContainer.CreateChildContainer()
		{
			// Every call creates a new child container. The returned wrapper owns it, and
			// disposing the wrapper disposes the child.
			return new ChildWorkflowContextContainer(_container.CreateChildContainer());
		}

		/// <summary>
		/// The container to wrap.
		/// </summary>
		private readonly IDependencyInjectionContainer _container;
	}

	/// <summary>
	/// Wrapper to implement a different WorkflowContext.Container.
	/// We have two contexts: WorkflowContext and ChildWorkflowContext
	/// </summary>
	public class ChildWorkflowContextContainer : ChildWorkflowContext.IContainer, IDisposable
	{
		/// <summary>
		/// Initializes the container.
		/// </summary>
		/// <param name="container">the container to wrap</param>
		public ChildWorkflowContextContainer(IChildDependencyInjectionContainer container)
		{
			_container = container;
		}

		/// <summary>
		/// Disposes the container.
		/// </summary>
		public void Dispose()
		{
			// This disposes the wrapped child container, which this wrapper owns.
			_container.Dispose();
		}

		/// <summary>
		/// Registers an workflow factory (maybe more derived class)
		/// </summary>
		/// <param name="workflowFactory">workflow factory to register</param>
		void ChildWorkflowContext.IContainer.RegisterExternallyControlled(IChildWorkflowFactory workflowFactory)
		{
			// This registers on the wrapped child container, not on the container it was created
			// from.
			_container.RegisterExternallyControlledInstance(workflowFactory);
		}

		/// <summary>
		/// Registers a singleton instance to the container.
		/// </summary>
		/// <typeparam name="T">The Type to resolve.</typeparam>
		/// <param name="instance">instance to register</param>
		void ChildWorkflowContext.IContainer.RegisterSingletonInstance<T>(T instance)
		{
			((IDependencyInjectionContainer)_container).RegisterSingletonInstance(instance);
		}

		/// <summary>
		/// Resolves an instance of the default requested Type or interface.
		/// </summary>
		/// <typeparam name="T">The Type to resolve.</typeparam>
		/// <returns>The child container with registered instances.</returns>
		T ChildWorkflowContext.IContainer.Resolve<T>()
		{
			// The child container is cast to IDependencyInjectionContainer for resolving. An
			// implementation that lacks that interface throws InvalidCastException here.
			return ((IDependencyInjectionContainer)_container).Resolve<T>();
		}

		/// <summary>
		/// Creates a child container.
		/// </summary>
		/// <returns>The child container with registered instances.</returns>
		ChildWorkflowContext.IContainer ChildWorkflowContext.IContainer.CreateChildContainer()
		{
			// Nested child workflows each get a further child container. The caller owns the
			// returned wrapper and disposes it.
			return new ChildWorkflowContextContainer(_container.CreateChildContainer());
		}

		/// <summary>
		/// The container to wrap.
		/// </summary>
		private readonly IChildDependencyInjectionContainer _container;
	}
}
