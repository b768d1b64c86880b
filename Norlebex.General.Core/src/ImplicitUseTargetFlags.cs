#region Using Directives

using System;

#endregion

namespace Norlebex.General.Core
{
    /// <summary>
    /// <para>Can be applied to attributes type just like <see cref="JetBrains.Annotations.UsedImplicitlyAttribute"/>.</para>
    /// <para>Specifies what is considered to be used implicitly when marked with attribute.</para>
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Represents nothing (that's the default value).
        /// </summary>
        Default = 1,
        /// <summary>
        /// The annotated entity itself is considered to be used implicitly. Applying this flag to a type will mean that the type is used implicitly.
        /// </summary>
        Itself = Default,
        /// <summary>
        /// Any of the members of the entity are implicitly used. Applying this flag to a type will mean that any of its members is implicitly used.
        /// </summary>
        Members = 2,
        /// <summary>
        /// Combination of <see cref="Itself"/> and <see cref="Members"/>
        /// </summary>
        WithMembers = Itself | Members
    }
}
