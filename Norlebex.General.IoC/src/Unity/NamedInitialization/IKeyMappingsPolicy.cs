/*
 * Builder policy that looks up the named build key mapped from a type.
 */
using System;
using Unity.Builder;
using Unity.Policy;

namespace Norlebex.General.IoC.Unity.NamedInitialization
{
    internal interface IKeyMappingsPolicy : IBuilderPolicy
    {
        bool TryGetValue(Type type, out NamedTypeBuildKey mappedTypeBuildKey);
    }
}
