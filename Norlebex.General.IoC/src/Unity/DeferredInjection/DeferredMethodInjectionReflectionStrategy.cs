using System;

using Unity.Builder;
using Unity.Builder.Strategy;
using Unity.Policy;
using Unity.Registration;

namespace Norlebex.General.IoC.Unity.DeferredInjection
{
    /// <summary>
    /// Strategy that detects deferred injection methods by the attributes of a built class
    /// </summary>
    internal class DeferredMethodInjectionReflectionStrategy : BuilderStrategy
    {
        private readonly IDeferredInjectionMethodInfoProvider _deferredInjectionMethodInfoProvider;

        public DeferredMethodInjectionReflectionStrategy(IDeferredInjectionMethodInfoProvider deferredInjectionMethodInfoProvider)
        {
            _deferredInjectionMethodInfoProvider = deferredInjectionMethodInfoProvider;
        }

        /// If a registered class has attributes naming a deferred injection method it will store an IDeferredInjectionMethodsInfoPolicy 
        /// which can be used by the DeferredMethodInjectionRegistrationStrategy.
        public override void PreBuildUp(IBuilderContext context)
        {
            var buildKey = context.BuildKey;
            // For a registration this is the mapped-to type, so attributes are read from the
            // concrete class, not the interface.
            var buildKeyType = GetBuildKeyType(buildKey);
            // Only classes carry the attributes looked for; interfaces and value types are
            // skipped.
            if (!buildKeyType.IsClass)
            {
                return;
            }

            // A policy already stored for this key is reused, so attribute reflection runs once
            // per build key.
            if (context.Policies.Get<IDeferredInjectionMethodsInfoPolicy>(buildKey) == null)
            {
                var attributes = Attribute.GetCustomAttributes(buildKeyType, inherit: true);
                System.Reflection.MethodInfo injectionMethod;
                if (_deferredInjectionMethodInfoProvider.TryGetInjectionMethodInfo(buildKeyType, attributes, out injectionMethod))
                {
                    var policy = new DeferredInjectionMethodsInfoPolicy(injectionMethod);
                    context.Policies.Set<IDeferredInjectionMethodsInfoPolicy>(policy, context.BuildKey);
                }
            }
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
