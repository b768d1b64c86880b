/*
 * Override that supplies a fixed value for dependencies of a given type. Accept passes the type
 * and the value to the visitor's type overload. The generic subclass takes the type from its type
 * argument, so DependencyOverride<IFoo>(x) equals DependencyOverride(typeof(IFoo), x).
 */
using System;
using Norlebex.General.IoC.Resolving;

namespace Norlebex.General.IoC.Resolving
{
    public class DependencyOverride : ResolverOverride
    {
        private readonly Type _typeToConstruct;

        private readonly object _dependencyValue;

        public DependencyOverride(Type typeToConstruct, object dependencyValue)
        {
            _typeToConstruct = typeToConstruct;
            _dependencyValue = dependencyValue;
        }

        public override void Accept(IResolverOverrideVisitor visitor)
        {
            visitor.Visit(_typeToConstruct, _dependencyValue);
        }
    }

    public class DependencyOverride<T> : DependencyOverride
    {
        public DependencyOverride(object dependencyValue)
            : base(typeof(T), dependencyValue)
        {
        }
    }
}
