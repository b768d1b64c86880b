#region Using Directives

using System.Collections.Generic;

#endregion

namespace Norlebex.General.Core
{
    /// <summary>
    /// Qualifies a value struct that represents a enumerable concept where exclusive instances of the 
    /// value struct are retrievable through an all-encompassing <see cref="RegisteredInstances"/> 
    /// property.
    /// </summary>
    /// <typeparam name="T">The enumerable value struct. Must be a struct.</typeparam>
    public interface IRegisteredInstances<out T> where T : struct
    {
        /// <summary>
        /// Gets the all-encompassing set of all instances of the enumerable value struct.
        /// </summary>
        /// <value>An enumeration of enumeration elements.</value>
        IEnumerable<T> RegisteredInstances { get; }
    }
}
