using Norlebex.General.Core;

using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Norlebex.General.Presentation
{
    /// <summary>
    /// Convenient and very useful helper methods wrapping the WPF visual tree helper methods.
    /// </summary>
    public static class VisualTreeHelperExtensions
    {
        /// <summary>
        /// Finds a visual/logical parent in the visual/logical tree.
        /// </summary>
        /// <typeparam name="T">The expected type of the parents to find.</typeparam>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <returns>Returns the first result of the specified type, otherwise null.</returns>
        public static T FindVisualAncestor<T>(this DependencyObject dependencyObject)
            where T : DependencyObject
        {
            var parent = dependencyObject;

            // The loop ends only when the parent is null or of type T, so the start object itself
            // is never returned.
            while (true)
            {
                // A ContentElement is not part of the visual tree.
                // Therefore we have to use the logical tree to get its parent instead.
                // We can't use the logical tree to all ascendants of the current element because we could
                // run into reference cycles.
                // See "Logical, Visual and Property Trees" (http://www.codeproject.com/Articles/42588/Logical-Visual-and-Property-Trees)
                if (parent is ContentElement)
                {
                    parent = LogicalTreeHelper.GetParent(parent);

                    if (parent == null || parent is T)
                    {
                        break;
                    }
                }
                else
                {
                    parent = VisualTreeHelper.GetParent(parent);

                    if (parent == null || parent is T)
                    {
                        break;
                    }
                }
            }

            return parent as T;
        }

        /// <summary>
        /// Get the top-most visual parent of the specified type to the spcified dependency object.
        /// </summary>
        /// <typeparam name="T">The expected type of the parent elements to find.</typeparam>
        /// <param name="dependencyObject">The dependency object to get the visual parent of.</param>
        /// <returns>
        /// Returns the visual parent object that is of the specified type; otherwise null.
        /// </returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="dependencyObject" /> is <see langword="null" />.</exception>
        public static T FindTopMostVisualAncestor<T>(this DependencyObject dependencyObject)
            where T : DependencyObject
        {
            Guard.ArgumentNotNull(dependencyObject, "dependencyObject");

            DependencyObject parent = dependencyObject;
            T result = null;

            // The last match is kept, so the result is the match closest to the root.
            do
            {
                parent = VisualTreeHelper.GetParent(parent);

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
        /// Gets the children in the visual tree of the specified type.
        /// </summary>
        /// <typeparam name="T">The expected type of the children to find.</typeparam>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <returns>Returns all the dependency object's children that are of the specified type.</returns>
        public static IEnumerable<T> GetVisualChildren<T>(this DependencyObject dependencyObject)
            where T : DependencyObject
        {
            Guard.ArgumentNotNull(dependencyObject, "dependencyObject");

            // The child count is read on every pass, so a tree that changes during enumeration is
            // seen as it is at that moment.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
            {
                var child = VisualTreeHelper.GetChild(dependencyObject, i);

                if (child is T)
                {
                    yield return (T)child;
                }

                // The search recurses depth-first. Each child comes before its own descendants,
                // and a matching child is still searched below.
                var visualChildren = child.GetVisualChildren<T>();
                
                foreach (var visualChild in visualChildren)
                {
                    yield return visualChild;
                }
            }
        }
    }
}
