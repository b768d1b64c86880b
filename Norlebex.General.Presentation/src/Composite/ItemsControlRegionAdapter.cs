/*
 * Binds an ItemsControl to a region in which every view counts as active, and makes the region's
 * views the control's ItemsSource. Items declared directly on the control are moved into the
 * region first. An optional sort set through RegionSortHelper wraps the views in a sorted source
 * instead.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Norlebex.General.Presentation.Composite
{
    public class ItemsControlRegionAdapter : RegionAdapterBase<ItemsControl>
    {
        protected override void Adapt(IRegion region, ItemsControl regionTarget)
        {
            if (regionTarget.ItemsSource != null ||
                BindingOperations.GetBinding(regionTarget, ItemsControl.ItemsSourceProperty) != null) // 3437 Avoid scenario where a user sets a binding before the view is added to the RegionManager causing our presence to blow out the items
            {
                throw new InvalidOperationException("Items control has already an items source");
            }

            // WPF does not allow setting ItemsSource while the Items collection is in direct use
            // and not empty, so the items are cleared first. Adding them to the region beforehand
            // keeps them shown through the new source.
            if (regionTarget.Items.Count > 0)
            {
                foreach (var item in regionTarget.Items)
                {
                    region.Add(item);
                }
                regionTarget.Items.Clear();
            }

            // Test for sort
            if (RegionSortHelper.GetIsSorted(regionTarget))
            {
                string sortPropertyName = RegionSortHelper.GetSortPropertyName(regionTarget);
                // Sorts ascending by the named property when one is set; otherwise it uses the
                // overload that takes no property name.
                regionTarget.ItemsSource = sortPropertyName != null
                    ? RegionSortHelper.GetSortedItemsSource((IList)region.Views, sortPropertyName, ListSortDirection.Ascending)
                    : RegionSortHelper.GetSortedItemsSource((IList)region.Views, ListSortDirection.Ascending);
            }
            else
            {
                regionTarget.ItemsSource = region.Views;
            }
        }

        protected override IRegion CreateRegion()
        {
            return new Region(RegionType.AllActiveViews);
        }
    }
}
