/*
 * Wires deferred method injection into a Unity container. Configuration calls add method-info
 * providers and at most one handler. Initialize registers the extension itself as the default
 * registration policy, adds a reflection strategy at PreCreation that records each class's
 * deferred method, and adds a registration strategy at Initialization that calls that method
 * through the handler. The provider list is passed by reference, so providers added after
 * Initialize are still consulted. The handler is read at build time, so it must be set before the
 * first object with a deferred method is resolved.
 */
using System;

using Unity.Builder;
using Unity.Extension;
using Unity.Policy;

using Norlebex.General.IoC.DeferredInjection;
using Norlebex.General.IoC.Validation;

namespace Norlebex.General.IoC.Unity.DeferredInjection
{
    public class DeferredMethodInjectionExtension : UnityContainerExtension, IDeferredMethodInjectionConfiguration, IDeferredMethodInjectionRegistrationPolicy
    {
        private readonly DeferredInjectionMethodInfoProviderList _methodInfoProviders = new DeferredInjectionMethodInfoProviderList();
        private IDeferredMethodInjectionHandler _injectionHandler;

        /// <inheritdoc />
        public IDeferredMethodInjectionHandler InjectionHandler
        {
            get { return _injectionHandler; }
        }

        public void RegisterDeferredMethodInjectionHandler(IDeferredMethodInjectionHandler injectionHandler)
        {
            // A second registration throws even when it passes the same handler. A null handler is
            // accepted and leaves the slot open for a later call.
            if (_injectionHandler != null)
            {
                // because this is general configuration used by all other type-based Core implementations 
                throw new InvalidOperationException("Deferred method injection handler can only be registered once");
            }

            _injectionHandler = injectionHandler;
        }

        /// <summary>
        /// Register an IDeferredInjectionMethodInfoProvider
        /// </summary>
        public void RegisterMethodInfoProvider(IDeferredInjectionMethodInfoProvider methodInfoProvider)
        {
            methodInfoProvider.ArgumentNotNull(nameof(methodInfoProvider));
            _methodInfoProviders.Add(methodInfoProvider);
        }

        public void RegisterMethodInfoProviders(params IDeferredInjectionMethodInfoProvider[] methodInfoProviders)
        {
            methodInfoProviders.ArgumentNotNull(nameof(methodInfoProviders));
            foreach (var methodInfoProvider in methodInfoProviders)
            {
                RegisterMethodInfoProvider(methodInfoProvider);
            }
        }

        /// <summary>
        /// Initialises deferred method injection extension by adding our builder strategy to the Builder
        /// </summary>
        protected override void Initialize()
        {
            Context.Policies.SetDefault(typeof(IDeferredMethodInjectionRegistrationPolicy), this);
            Context.Strategies.Add(
                new DeferredMethodInjectionReflectionStrategy(_methodInfoProviders),
                UnityBuildStage.PreCreation);
            Context.Strategies.Add(new DeferredMethodInjectionRegistrationStrategy(), UnityBuildStage.Initialization);
        }
    }
}
