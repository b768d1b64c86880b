/*
 * Callback that each override kind calls through Accept: by parameter name, by dependency type, by
 * target type wrapping another override, or as a collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Norlebex.General.IoC.Resolving;

namespace Norlebex.General.IoC.Resolving
{
    public interface IResolverOverrideVisitor
    {
        void Visit(string parameterName, object parameterValue);
        void Visit(Type typeToConstruct, object dependencyValue);
        void Visit(Type targetType, ResolverOverride innerOverride);
        void Visit(IEnumerable<ResolverOverride> resolverOverrides);
    }
}
