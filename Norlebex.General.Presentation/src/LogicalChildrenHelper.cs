using Norlebex.General.Core;

using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace Norlebex.General.Presentation
{
    /// <summary>
    /// Provides extended support for ItemsControl derived controls in enabling them
    /// to return their bound items as logical children of the control.
    /// </summary>
    public static class LogicalChildrenHelper
    {
        /// <summary>
        /// Identifies the <c>AddItemsAsLogicalChildren</c> attached property.
        /// </summary>
        public static readonly DependencyProperty AddItemsAsLogicalChildrenProperty =
            DependencyProperty.RegisterAttached(
                "AddItemsAsLogicalChildren", 
                typeof(bool), 
                typeof(LogicalChildrenHelper),
                new FrameworkPropertyMetadata(false));
        
        /// <summary>
        /// Gets the value of the <c>AddItemsAsLogicalChildren</c> attached property
        /// for a specified <see cref="DependencyObject" />.
        /// </summary>
        /// <param name="element">The element from which the property value is read.</param>
        /// <returns><c>true</c> if the items are exposed as logical children; otherwise <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="element" /> is <see langword="null" />.</exception>
        public static bool GetAddItemsAsLogicalChildren(DependencyObject element)
        {
            Guard.ArgumentNotNull(element, "element");

            return (bool)element.GetValue(AddItemsAsLogicalChildrenProperty);
        }
        
        /// <summary>
        /// Sets the value of the <c>AddItemsAsLogicalChildren</c> attached property
        /// to a specified <see cref="DependencyObject" />.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="element" /> is <see langword="null" />.</exception>
        /// <param name="element">The element to which the attached property is written.</param>
        /// <param name="value">if set to <c>true</c> the value indicates that the items shall be exposed as logical children; otherwise <c>false</c>.</param>
        public static void SetAddItemsAsLogicalChildren(DependencyObject element, bool value)
        {
            Guard.ArgumentNotNull(element, "element");

            element.SetValue(AddItemsAsLogicalChildrenProperty, value);
        }

        /// <summary>
        /// Helper method to process a <see cref="NotifyCollectionChangedAction.Add" />
        /// or <see cref="NotifyCollectionChangedAction.Remove" /> of the
        /// <see cref="ItemsControl.ItemsSourceProperty" />
        /// and call respective actions to add or remove the children from
        /// the logical tree.
        /// </summary>
        /// <param name="itemsControl">The <see cref="ItemsControl" /> to work with.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        /// <param name="addLogicalChildCallback">The callback to add an object as a logical child.</param>
        /// <param name="removeLogicalChildCallback">The callback to remove an object as a logical child.</param>
        public static void AddOrRemoveLogicalChildren(
            ItemsControl itemsControl,
            NotifyCollectionChangedEventArgs e,
            Action<object> addLogicalChildCallback,
            Action<object> removeLogicalChildCallback)
        {
            // Nothing happens unless the attached property is true on the control.
            if (!GetAddItemsAsLogicalChildren(itemsControl))
            {
                // Nothing to do;
                return;
            }

            // Only Add and Remove actions are forwarded. Replace, Move and Reset never reach the
            // callbacks, so callers must handle those actions themselves.
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    addLogicalChildCallback(item);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    removeLogicalChildCallback(item);
                }
            }
        }

        /// <summary>
        /// Helper method to call in an overriden <c>GetLogicalChildren</c> method to dispatch
        /// logical child retrieval and add the items as logical children if required.
        /// </summary>
        /// <param name="itemsControl">The <see cref="ItemsControl" /> to work with.</param>
        /// <param name="originalLogicalChildren">The original <see cref="IEnumerator" />
        /// returned from <see cref="FrameworkElement.LogicalChildren" />.</param>
        /// <returns>
        /// The new <see cref="IEnumerator" /> with the <see cref="ItemsControl.ItemsSource" />
        /// items added if the extended property is set to do so.
        /// </returns>
        public static IEnumerator GetLogicalChildren(
            ItemsControl itemsControl,
            IEnumerator originalLogicalChildren)
        {
            // The original children always come first, followed by the items.
            while (originalLogicalChildren.MoveNext())
            {
                yield return originalLogicalChildren.Current;
            }

            // The check reads Items but depends on ItemsSource, so items added directly without a
            // bound source are never exposed here.
            if (GetAddItemsAsLogicalChildren(itemsControl) && itemsControl.ItemsSource != null)
            {
                foreach (var item in itemsControl.Items)
                {
                    yield return item;
                }
            }
        }
    }
}
