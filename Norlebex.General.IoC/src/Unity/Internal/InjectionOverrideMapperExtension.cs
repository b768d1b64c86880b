/*
 * Converts container-neutral resolver overrides to Unity ones using a visitor. Convert asks an
 * override to Accept the converter and returns the Unity override that the Visit overloads stored:
 * a parameter, dependency, type-based or composite override. Nested and composite overrides are
 * converted recursively, so trees of any depth map to matching Unity trees.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Unity.Resolution;

namespace Norlebex.General.IoC.Unity.Internal
{
    public static class InjectionOverrideMapperExtension
    {
        public static ResolverOverride[] ToUnity(this Norlebex.General.IoC.Resolving.ResolverOverride[] resolverOverrides)
        {
            // One converter is reused for every element. Each Convert returns the result stored
            // during that element's Accept, and the next element then overwrites it.
            var converter = new OverrideConverter();
            return resolverOverrides.Select(converter.Convert).ToArray();
        }

        /// <summary>
        /// <para>dependency injection container's instances of ResolverOverride represent a specific override. So explained in interface docs,
        ///  implementing class can contain only one override instance. Visit functions have to be called only once to ensure data integrity.</para>
        /// <para>Implemented according to https://en.wikipedia.org/wiki/Visitor_pattern</para>
        /// </summary>
        private class OverrideConverter : Norlebex.General.IoC.Resolving.IResolverOverrideVisitor
        {
            /// <summary>
            /// Set by whichever Visit overload ran last and read by Convert right after Accept; it
            /// is not reset between calls.
            /// </summary>
            private ResolverOverride _unityResolverOverride;

            public ResolverOverride Convert(Norlebex.General.IoC.Resolving.ResolverOverride resolverOverride)
            {
                resolverOverride.Accept(this);
                return _unityResolverOverride;
            }

            void Norlebex.General.IoC.Resolving.IResolverOverrideVisitor.Visit(string parameterName, object parameterValue)
            {
                _unityResolverOverride = new ParameterOverride(parameterName, parameterValue);
            }

            void Norlebex.General.IoC.Resolving.IResolverOverrideVisitor.Visit(Type typeToConstruct, object dependencyValue)
            {
                _unityResolverOverride = new DependencyOverride(typeToConstruct, dependencyValue);
            }

            void Norlebex.General.IoC.Resolving.IResolverOverrideVisitor.Visit(Type targetType, Norlebex.General.IoC.Resolving.ResolverOverride innerOverride)
            {
                // The inner override is converted first and then wrapped, so nesting of any depth
                // maps to nested TypeBasedOverride objects.
                var converter = new OverrideConverter();
                _unityResolverOverride = new TypeBasedOverride(targetType, converter.Convert(innerOverride));
            }

            void Norlebex.General.IoC.Resolving.IResolverOverrideVisitor.Visit(IEnumerable<Norlebex.General.IoC.Resolving.ResolverOverride> resolverOverrides)
            {
                var compositeOverride = new CompositeResolverOverride();
                // One converter handles every member of the group, and the result is a single
                // CompositeResolverOverride holding them in enumeration order.
                var converter = new OverrideConverter();
                compositeOverride.AddRange(resolverOverrides.Select(converter.Convert));
                _unityResolverOverride = compositeOverride;
            }
        }
    }
}
