/*
 * Checks the dependency-injection container's wrappers over Unity: attribute-driven named
 * resolution, named initialization, singleton sharing and disposal, resolution errors, child
 * containers and interception. Every test but one starts from CreateContainer, which registers the
 * two parameter attributes and a named-initialization mapping. The Consumer type exercises all
 * three kinds of attributed constructor parameter. Doubler shows the interception pipeline, in
 * which a handler calls the next invoker and then changes the returned value.
 */
using System;
using System.Reflection;
using Norlebex.General.Core.Logging;
using Norlebex.General.IoC;
using Norlebex.General.IoC.Interception;
using Norlebex.General.IoC.NamedInitialization;
using Xunit;

namespace Norlebex.Tests.IoC
{
    public class ContainerTests
    {
        public interface IGreeter { string Greet(); }
        public class Hello : IGreeter { public string Greet() => "hello"; }
        public class Bye : IGreeter { public string Greet() => "bye"; }

        public interface INamedService { string Name { get; } }
        public class NamedService : INamedService, INamedInitialization
        {
            public string Name { get; private set; }
            public void Initialize(string name) => Name = name;
        }

        public class Consumer
        {
            /// <summary>
            /// The first parameter asks for the "bye" registration. The other two receive a
            /// named-initialized INamedService: one named after the consuming type, one with the
            /// explicit name "Explicit".
            /// </summary>
            public Consumer([NamedDependency("bye")] IGreeter greeter, [LogServiceName] INamedService service, [LogServiceName(ExplicitName = "Explicit")] INamedService explicitService)
            {
                Greeter = greeter;
                Service = service;
                ExplicitService = explicitService;
            }
            public IGreeter Greeter { get; }
            public INamedService Service { get; }
            public INamedService ExplicitService { get; }
        }

        public class Disposable : IDisposable, IGreeter
        {
            public bool IsDisposed { get; private set; }
            public void Dispose() => IsDisposed = true;
            public string Greet() => "disposable";
        }

        public interface ICalculator { int Add(int a, int b); }
        public class Calculator : ICalculator { public int Add(int a, int b) => a + b; }

        /// <summary>
        /// Interception handler that runs the call further down the chain and then doubles the
        /// integer result.
        /// </summary>
        private class Doubler : IInterceptionHandler
        {
            /// <summary>
            /// Only methods named "Add" are matched; other calls go through unchanged.
            /// </summary>
            public bool Matches(MethodBase member) => member.Name == "Add";
            public IMethodReturn Invoke(IMethodInvocation input, INextInvoker nextInvoker)
            {
                var result = nextInvoker.Invoke(input);
                // The result comes back from the next invoker first and is then doubled, so Add(1,
                // 2) returns 3 and then 6.
                result.ReturnValue = (int)result.ReturnValue * 2;
                return result;
            }
        }

        private static IDependencyInjectionContainer CreateContainer()
        {
            var container = DependencyInjectionContainerFactory.CreateDependencyInjectionContainer();
            container.RegisterNamedDependencyAttribute<NamedDependencyAttribute>(a => a.InstanceName);
            // Without ExplicitName, the name falls back to the name of the type being resolved;
            // for Consumer it is "Consumer".
            container.RegisterTypeBasedDependencyAttribute<LogServiceNameAttribute>((a, type) => a.ExplicitName ?? type.Name);
            // Resolving INamedService creates a NamedService and calls Initialize with the name
            // taken from the parameter's attribute.
            container.RegisterNamedInitializationMapping<INamedService, NamedService>();
            return container;
        }

        [Fact]
        public void AttributedParameters_GetNamedRegistrationsAndNamedInitializedInstances()
        {
            using (var container = CreateContainer())
            {
                container.RegisterType<IGreeter, Hello>("hello");
                container.RegisterType<IGreeter, Bye>("bye");

                var consumer = container.Resolve<Consumer>();

                Assert.Equal("bye", consumer.Greeter.Greet());
                Assert.Equal("Consumer", consumer.Service.Name);
                Assert.Equal("Explicit", consumer.ExplicitService.Name);
                // A second Consumer gets a fresh named service, so named-initialized instances are
                // not shared.
                Assert.NotSame(consumer.Service, container.Resolve<Consumer>().Service);
            }
        }

        [Fact]
        public void Singletons_AreSharedAcrossMappingsAndDisposedWithTheContainerUnlessExternallyControlled()
        {
            // No using block here, because the container is disposed explicitly and checked
            // afterwards.
            var container = CreateContainer();
            container.RegisterSingleton<Disposable>();
            // IGreeter is mapped to the same concrete type that is registered as a singleton, so
            // it resolves to that shared instance.
            container.RegisterType<IGreeter, Disposable>();
            container.RegisterSingleton<IDisposable, Disposable>();
            var instance = new Disposable();
            var external = new Disposable();
            container.RegisterSingletonInstance(instance);
            container.RegisterExternallyControlledInstance<IGreeter>("external", external);

            var singleton = container.Resolve<IDisposable>();
            // IDisposable and IGreeter both end in Disposable and yield one object: singletons are
            // kept per concrete type, not per mapping.
            Assert.Same(singleton, container.Resolve<IGreeter>());
            Assert.Same(instance, container.Resolve<Disposable>());
            Assert.Same(external, container.Resolve<IGreeter>("external"));
            container.Dispose();

            // Instances the container created as singletons are disposed with it, as are instances
            // given through RegisterSingletonInstance.
            Assert.True(((Disposable)singleton).IsDisposed);
            Assert.True(instance.IsDisposed);
            // An instance registered as externally controlled is left undisposed; the caller owns
            // it.
            Assert.False(external.IsDisposed);
        }

        [Fact]
        public void FailedResolve_ThrowsTheLibrarysResolutionFailedException()
        {
            using (var container = CreateContainer())
            {
                var error = Assert.Throws<ResolutionFailedException>(() => container.Resolve<IGreeter>());
                // The container throws its own ResolutionFailedException and keeps Unity's
                // exception as the inner exception.
                Assert.IsType<Unity.Exceptions.ResolutionFailedException>(error.InnerException);
            }
        }

        [Fact]
        public void ChildContainer_SeesItsParentsRegistrationsButNotTheOtherWayRound()
        {
            using (var container = CreateContainer())
            {
                container.RegisterSingleton<IGreeter, Hello>();
                var child = container.CreateChildContainer();
                child.RegisterType<IGreeter, Bye>("bye");

                // The child has no unnamed IGreeter of its own and resolves the parent's
                // singleton.
                Assert.Same(container.Resolve<IGreeter>(), child.Resolve<IGreeter>());
                // A child resolves itself as the container, not its parent.
                Assert.Same(child, child.Resolve<IDependencyInjectionContainer>());
                Assert.True(child.IsRegistered<IGreeter>("bye"));
                // Registrations made in the child are invisible to the parent.
                Assert.False(container.IsRegistered<IGreeter>("bye"));
                child.Dispose();
                // Disposing the child does not affect the parent's registrations or its singleton.
                Assert.Equal("hello", container.Resolve<IGreeter>().Greet());
            }
        }

        [Fact]
        public void InterceptionHandler_RunsAroundTheCall()
        {
            using (var container = CreateContainer())
            {
                // Interception is switched on for the interface before the type is mapped and the
                // handler added. Resolve then returns a proxy that routes calls through Doubler.
                container.EnableInterfaceInterception<ICalculator>();
                container.RegisterType<ICalculator, Calculator>();
                container.AddInterceptionHandler(new Doubler());

                Assert.Equal(6, container.Resolve<ICalculator>().Add(1, 2));
            }
        }
    }
}
