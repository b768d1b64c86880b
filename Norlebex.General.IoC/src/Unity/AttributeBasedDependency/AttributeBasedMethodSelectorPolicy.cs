using System.Reflection;

using Unity.Attributes;
using Unity.ObjectBuilder.BuildPlan.Selection;
using Unity.Policy;

using Norlebex.General.IoC.Validation;

namespace Norlebex.General.IoC.Unity.AttributeBasedDependency
{
    /// <summary>
    /// If a class has an InjectionMethodAttribute this is an method selector policy (<see cref="IMethodSelectorPolicy"/>)
    /// to enable the Unity container to choose the right methods and build the dependencies.
    /// </summary>
    public sealed class AttributeBasedMethodSelectorPolicy : MethodSelectorPolicyBase<InjectionMethodAttribute>
    {
        private readonly IAttributeBasedDependencyResolverPolicyCreator _resolverPolicyCreator;

        public AttributeBasedMethodSelectorPolicy(IAttributeBasedDependencyResolverPolicyCreator resolverPolicyCreator)
        {
            _resolverPolicyCreator = resolverPolicyCreator.ArgumentNotNull(nameof(resolverPolicyCreator));
        }

        /// <summary>
        /// Same parameter rules as the constructor selector, so injection methods resolve arguments
        /// the same way.
        /// </summary>
        protected override IResolverPolicy CreateResolver(ParameterInfo parameter)
        {
            return _resolverPolicyCreator.CreateResolver(parameter);
        }
    }
}
