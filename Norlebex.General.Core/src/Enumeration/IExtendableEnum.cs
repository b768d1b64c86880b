#region Using Directives

using System;

#endregion

namespace Norlebex.General.Core.Enumeration
{
    /// <summary>
    /// Qualifies an extendable enumeration type.
    /// </summary>
    public interface IExtendableEnum<T> : IRegisteredInstances<T>, IEquatable<T>, IComparable<T>, IComparable where T : struct
    {
        #region Properties

        /// <summary>
        /// Gets the name of the enumeration element.
        /// </summary>
        /// <value>
        /// Returns a string value.
        /// </value>
        string Name { get; }

        bool IsEmpty { get; }

        #endregion
    }

    /// <summary>
    /// Qualifies an extendable enumeration type that is ranked in regards of other instances of the enumeration.
    /// </summary>
    public interface IExtendableRankedEnum<T> : IExtendableEnum<T> where T : struct
    {
        /// <summary>
        /// Places an instance relative to other instances of the same enumeration.
        /// </summary>
        int Rank { get; }
    }

}
