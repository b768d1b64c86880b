/*
 * Keeps a selector and a single-active-view region in step: the region's views fill the list, and
 * selection and activation mirror each other.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls.Primitives;

namespace Norlebex.General.Presentation.Composite
{
    /// <summary>
    /// Shows a region's views in a selector; the selected item is the active view.
    /// </summary>
    public class SelectorRegionAdapter : RegionAdapterBase<Selector>
    {
        protected override void Adapt(IRegion region, Selector regionTarget)
        {
            regionTarget.ItemsSource = region.Views;
            // Selects the first active view, or clears the selection when none is active.
            region.ActiveViews.CollectionChanged += (sender, args) => regionTarget.SelectedItem = region.ActiveViews.FirstOrDefault();
            regionTarget.SelectionChanged += (sender, args) =>
            {
                // Skipping views that are already active ends the loop with the handler above, and
                // clearing the selection deactivates nothing.
                if (regionTarget.SelectedItem != null && !region.ActiveViews.Contains(regionTarget.SelectedItem))
                {
                    region.Activate(regionTarget.SelectedItem);
                }
            };
        }

        protected override IRegion CreateRegion()
        {
            return new Region(RegionType.SingleActiveView);
        }
    }
}
