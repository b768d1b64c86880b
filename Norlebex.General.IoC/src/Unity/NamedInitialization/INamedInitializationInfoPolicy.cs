/*
 * Builder policy that carries the name used for named initialization.
 */
using Unity.Policy;

namespace Norlebex.General.IoC.Unity.NamedInitialization
{
    internal interface INamedInitializationInfoPolicy : IBuilderPolicy
    {
        string Name { get; }
    }
}
