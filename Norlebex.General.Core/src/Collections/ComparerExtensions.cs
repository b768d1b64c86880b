#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace Norlebex.General.Core.Collections
{
    /// <summary>
    /// Extension methods for comparer instances.
    /// </summary>
    public static class ComparerExtensions
    {
        /// <summary>
        /// A wrapper class that allows to top off itself a function delegate.
        /// </summary>
        /// <typeparam name="T">The generic type of the values</typeparam>
        private sealed class ComparisonWrapper<T> : IComparer<T>
        {
            /// <summary>
            /// Compare forwards to this delegate unchanged, so the sign convention is entirely the
            /// delegate's.
            /// </summary>
            private readonly Comparison<T> _cmp;

            /// <summary>
            /// Initializes a new instance of the <see cref="ComparisonWrapper`1"/> class.
            /// </summary>
            /// <param name="cmp">The comparison function.</param>
            public ComparisonWrapper(Comparison<T> cmp)
            {
                // A null delegate is rejected here, which is why Compare never checks it.
                _cmp = Guard.ArgumentNotNull(cmp, "cmp");
            }

            /// <summary>
            /// Compares two instances and returns a value that indicates.
            /// <list type="bullet">
            /// <item>
            ///   <description>the first instance is less than the second instance</description>
            /// </item>
            /// <item>
            ///    <description>the first instance equals the second instance</description>
            /// </item>
            /// <item>
            /// <description>the first instance is greater than the second instance</description>
            /// </item>
            /// </list>
            /// </summary>
            /// <param name="x">The first instance.</param>
            /// <param name="y">The second instance</param>
            /// <returns>A signed number representing the relative values of the first and second instance.</returns>
            public int Compare(T x, T y)
            {
                return _cmp(x, y);
            }
        }
        
        /// <summary>
        /// Creates a new comparer instance that uses the delegate of type <see cref="Comparison{T}"/> for values comparison.
        /// </summary>
        /// <typeparam name="T">The generic type of values</typeparam>
        /// <param name="handler">The comparison handler.</param>
        /// <returns>A delegation-based comparer instance</returns>
        public static IComparer<T> ToComparer<T>(this Comparison<T> handler)
        {
            // A new wrapper is made on each call. It lets a Comparison delegate be passed to APIs
            // that need an IComparer, such as SortedSet or List.BinarySearch.
            return new ComparisonWrapper<T>(handler);
        }
    }
}
