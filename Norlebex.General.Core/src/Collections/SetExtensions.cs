#region Using Directives

using System.Collections.Generic;

#endregion

namespace Norlebex.General.Core.Collections
{
    /// <summary>Extension methods for HashSet</summary>
    public static class SetExtensions
    {
        /// <summary>
        /// Adds the hash elements of a collection into the hashset.
        /// </summary>
        /// <typeparam name="T">The element collection.</typeparam>
        /// <param name="hashSet">The HashSet.</param>
        /// <param name="items">the elements to add.</param>
        public static void AddMany<T>(this ISet<T> hashSet, IEnumerable<T> items)
        {
            Guard.ArgumentNotNull(hashSet, "hashSet");
            // Items already in the set are ignored by Add, so duplicates leave the set unchanged.
            // The items sequence is not null-checked.
            foreach (var item in items)
            {
                hashSet.Add(item);
            }
        }
    }
}
