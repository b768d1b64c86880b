using Norlebex.General.Core;

using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace Norlebex.General.Presentation
{
    /// <summary>
    /// Convenient and very useful helper methods wrapping the WPF logical tree helper methods.
    /// </summary>
    public static class LogicalTreeHelperExtensions
    {
        /// <summary>
        /// Finds a parent in the logical tree.
        /// </summary>
        /// <typeparam name="T">The expected type of the parents to find.</typeparam>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <returns>Returns the first result of the specified type, otherwise null.</returns>
        public static T FindLogicalAncestor<T>(this DependencyObject dependencyObject)
            where T : class
        {
            // The start object itself is never tested, only its ancestors. A null start is passed
            // straight to LogicalTreeHelper.GetParent.
            DependencyObject parent = dependencyObject;

            do
            {
                parent = LogicalTreeHelper.GetParent(parent);
            }
            while (parent != null && !(parent is T));

            return parent as T;
        }

        /// <summary>
        /// Get the top-most logical parent of the specified type to the specified dependency object.
        /// </summary>
        /// <typeparam name="T">The expected type of the parent elements to find.</typeparam>
        /// <param name="dependencyObject">The dependency object to get the logical parent of.</param>
        /// <returns>
        /// Returns the logical parent object that is of the specified type; otherwise null.
        /// </returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="dependencyObject" /> is <see langword="null" />.</exception>
        public static T FindTopMostLogicalAncestor<T>(this DependencyObject dependencyObject)
            where T : DependencyObject
        {
            Guard.ArgumentNotNull(dependencyObject, "dependencyObject");

            DependencyObject parent = dependencyObject;
            // This keeps the last match seen on the way up, which is the match closest to the
            // root. It is null if no ancestor matches.
            T result = null;

            do
            {
                parent = LogicalTreeHelper.GetParent(parent);

                T parentT = parent as T ?? null;

                if (parentT != null)
                {
                    // we are interested in the top-most parent, so we do not return/abort after the first one is found,
                    // but record it and continue up the hierarchy
                    result = parentT;
                }
            }
            while (parent != null);

            return result;
        }

        /// <summary>
        /// Gets the children in the logical tree of the specified type.
        /// </summary>
        /// <typeparam name="T">The expected type of the children to find.</typeparam>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <param name="allChildrenInHierarchy">if set to <c>true</c> all children in the hierarchy are returned, not <e>just</e> the direct children.</param>
        /// <returns>Returns all the dependency object's children that are of the specified type.</returns>
        public static IEnumerable<T> GetLogicalChildren<T>(
            this DependencyObject dependencyObject,
            bool allChildrenInHierarchy)
            where T : DependencyObject
        {
            Guard.ArgumentNotNull(dependencyObject, nameof(dependencyObject));

            // The type filter is applied lazily, so the Guard call above only runs when
            // enumeration starts, not when this method is called.
            foreach (var element in GetLogicalChildren(dependencyObject, allChildrenInHierarchy))
            {
                if (element is T)
                {
                    yield return (T)element;
                }
            }
        }

        /// <summary>
        /// Gets the children in the logical tree.
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <param name="allChildrenInHierarchy">
        /// if set to <c>true</c> all children in the hierarchy are returned, 
        /// not <e>just</e> the direct children.
        /// </param>
        /// <returns>Returns all the dependency object's logical children.</returns>
        private static IEnumerable GetLogicalChildren(
            this DependencyObject dependencyObject,
            bool allChildrenInHierarchy)
        {
            // For the direct-children case, the live WPF enumeration is returned instead of a
            // copy.
            if (!allChildrenInHierarchy)
            {
                return LogicalTreeHelper.GetChildren(dependencyObject);
            }

            // The full hierarchy is collected eagerly in depth-first pre-order, meaning each
            // parent comes before its descendants.
            var children = new List<object>();
            GetAllLogicalChildren(dependencyObject, children);

            return children;
        }

        /// <summary>
        /// Gets all children of the specified element and all its children and their children etc.
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <param name="returnValues">The list with the found children..</param>
        private static void GetAllLogicalChildren(
            DependencyObject dependencyObject,
            ICollection<object> returnValues)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(dependencyObject))
            {
                returnValues.Add(child);

                // Logical children can be plain objects such as strings, and those have no
                // children to descend into.
                var childDependencyObject = child as DependencyObject;
                if (childDependencyObject != null)
                {
                    GetAllLogicalChildren(childDependencyObject, returnValues);
                }
            }
        }
    }
}
