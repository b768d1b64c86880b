/*
 * Builds the Unity resolver policy that supplies a value for one parameter.
 */
using System.Reflection;
using Unity.Policy;

namespace Norlebex.General.IoC.Unity.AttributeBasedDependency
{
    public interface IAttributeBasedDependencyResolverPolicyCreator
    {
        IResolverPolicy CreateResolver(ParameterInfo parameter);
    }
}
