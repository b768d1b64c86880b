/*
 * Override that pairs a target type with another, inner override. Accept passes both to the
 * visitor's target-type overload. The generic form takes the type from its type argument, and
 * ResolverOverride.OnType creates instances of both forms.
 */
using System;
using Norlebex.General.IoC.Resolving;

namespace Norlebex.General.IoC.Resolving
{
    public class TypeBasedOverride : ResolverOverride
    {
        private readonly Type _targetType;
        private readonly ResolverOverride _innerOverride;

        public TypeBasedOverride(Type targetType, ResolverOverride innerOverride)
        {
            _targetType = targetType;
            _innerOverride = innerOverride;
        }

        public override void Accept(IResolverOverrideVisitor visitor)
        {
            visitor.Visit(_targetType, _innerOverride);
        }
    }

    public class TypeBasedOverride<T> : TypeBasedOverride
    {
        public TypeBasedOverride(ResolverOverride innerOverride)
            : base(typeof(T), innerOverride)
        {
        }
    }
}
