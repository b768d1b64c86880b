using global::Unity.Builder;
using global::Unity.Policy;
using System;
using System.Collections.Generic;

namespace Norlebex.General.IoC.Unity.NamedInitialization
{
    // ReSharper disable once ClassNeverInstantiated.Global
    // ReSharper disable once UnusedMember.Global
    internal class KeyMappingsPolicy
        : Dictionary<Type, NamedTypeBuildKey>, IKeyMappingsPolicy
    {
    }
}
