/*
 * Base of all override kinds. Subclasses describe themselves to a visitor through Accept, and both
 * OnType overloads wrap the current override in a TypeBasedOverride tied to the given type.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Norlebex.General.IoC.Resolving
{
    public abstract class ResolverOverride
    {
        public abstract void Accept(IResolverOverrideVisitor visitor);


        #region Public methods

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter",
            Justification = "The type act as the parameter itself.")]
        public ResolverOverride OnType<T>()
        {
            return new TypeBasedOverride<T>(this);
        }

        public ResolverOverride OnType(Type typeToOverride)
        {
            return new TypeBasedOverride(typeToOverride, this);
        }

        #endregion
    }
}
