using System.Reflection;

using Unity.Attributes;
using Unity.ObjectBuilder.BuildPlan.Selection;
using Unity.Policy;

using Norlebex.General.IoC.Validation;

namespace Norlebex.General.IoC.Unity.AttributeBasedDependency
{
    /// <summary>
    /// If a class has an InjectionConstructorAttribute this is an constructor selector policy (<see cref="IConstructorSelectorPolicy"/>)
    /// to enable the Unity container to choose the right constructor and build the dependencies.
    /// </summary>
    public sealed class AttributeBasedConstructorSelectorPolicy : ConstructorSelectorPolicyBase<InjectionConstructorAttribute>
    {
        private readonly IAttributeBasedDependencyResolverPolicyCreator _resolverPolicyCreator;

        public AttributeBasedConstructorSelectorPolicy(IAttributeBasedDependencyResolverPolicyCreator resolverPolicyCreator)
        {
            _resolverPolicyCreator = resolverPolicyCreator.ArgumentNotNull(nameof(resolverPolicyCreator));
        }

        /// <summary>
        /// The parameter's attributes, through the registered providers, decide how each
        /// constructor argument is resolved.
        /// </summary>
        protected override IResolverPolicy CreateResolver(ParameterInfo parameter)
        {
            return _resolverPolicyCreator.CreateResolver(parameter);
        }
    }
}
