using System;
using System.Collections.Generic;

using Unity.Builder;
using Unity.Builder.Strategy;
using Unity.Lifetime;
using Unity.Policy;
using Unity.Registration;

using Norlebex.General.IoC.DeferredInjection;

namespace Norlebex.General.IoC.Unity.DeferredInjection
{
    /// <summary>
    /// The DeferredMethodInjectionRegistrationStrategy executes the deferred injection. That is calls the deferred injection method 
    /// on a instance.
    ///
    /// It does that, when conditions are met:
    ///   - A IDeferredInjectionMethodsInfoPolicy must have been registered in the PolicyList
    ///   - This is the case when <see cref="DeferredMethodInjectionReflectionStrategy"/> detected a
    ///     class that has deferred injection methods.
    /// </summary>
    internal class DeferredMethodInjectionRegistrationStrategy : BuilderStrategy
    {
        /// <summary>
        /// Singleton keys whose injection already ran are kept for the life of this strategy,
        /// because later resolves return the same instance.
        /// </summary>
        private HashSet<NamedTypeBuildKey> _stopFurtherExecution = new HashSet<NamedTypeBuildKey>();

        /// <summary>
        /// When a deferred injection method policy exists for the built object it will execute the deferred injection.
        /// </summary>
        public override void PreBuildUp(IBuilderContext context)
        {
            // context.Existing should be non-null, because the object should have been created at PreBuildUp stage of the ObjectBuilder
            if (context.Existing != null)
            {
                // The key is built from the mapped type plus the name, so differently named
                // singletons of one type are tracked apart.
                var buildKey = new NamedTypeBuildKey(GetBuildKeyType(context.BuildKey), context.BuildKey.Name);
                // The set is shared by every resolve, so concurrent ones take its lock.
                bool isSingletonRun;
                lock (_stopFurtherExecution)
                    isSingletonRun = _stopFurtherExecution.Contains(buildKey);
                if (isSingletonRun)
                {
                    return;
                }

                // The policy is looked up with the original build key, the same key the reflection
                // strategy stored it under.
                var deferredMethodInjectionPolicy = context.Policies.Get<IDeferredInjectionMethodsInfoPolicy>(context.BuildKey);
                if (deferredMethodInjectionPolicy != null)
                {
                    var injectionHandler = GetInjectionHandler(context);
                    // The injection runs before the key is recorded, so if the handler throws, the
                    // next resolve tries again.
                    injectionHandler.InjectDeferred(deferredMethodInjectionPolicy.DeferredInjectionMethod, context.Existing);

                    // this is real side effect on this situation if the type is a singleton instance
                    // there would be execution for each injection --> quite slow and not effective
                    if (context.Registration is ContainerRegistration)
                    {
                        // Only singleton and container-controlled lifetimes are recorded; other
                        // lifetimes produce new instances that each need the injection.
                        if ((context.Registration as ContainerRegistration).LifetimeManager is SingletonLifetimeManager
                            || (context.Registration as ContainerRegistration).LifetimeManager is ContainerControlledLifetimeManager)
                        {
                            lock (_stopFurtherExecution)
                                _stopFurtherExecution.Add(buildKey);
                        }
                    }
                }
            }
        }

        private static IDeferredMethodInjectionHandler GetInjectionHandler(IBuilderContext context)
        {
            // Comes from the default policy registered by DeferredMethodInjectionExtension.
            var policy = context.PersistentPolicies.Get<IDeferredMethodInjectionRegistrationPolicy>(context.BuildKey);
            if (policy?.InjectionHandler == null)
            {
                // Throws when no handler was ever registered, but only for types that actually
                // have a deferred injection method.
                throw new InvalidOperationException("No injection handler available");
            }

            return policy.InjectionHandler;
        }

        /// <summary>
        /// if a buildkey type is a ContainerRegistration this returns the mapped to type that is applied.
        /// </summary>
        /// <param name="buildKey">INamedType of built object</param>
        private Type GetBuildKeyType(INamedType buildKey)
        {
            if (buildKey is IContainerRegistration)
            {
                return (buildKey as IContainerRegistration).MappedToType;
            }

            return buildKey.Type;
        }
    }
}
