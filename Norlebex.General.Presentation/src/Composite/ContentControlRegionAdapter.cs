/*
 * Binds a ContentControl to a region that allows a single active view, showing the region's first
 * active view as the control's content. Controls that already hold content or a content binding
 * are rejected.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Norlebex.General.Presentation.Composite
{
    public class ContentControlRegionAdapter : RegionAdapterBase<ContentControl>
    {
        protected override void Adapt(IRegion region, ContentControl regionTarget)
        {
            if (regionTarget.Content != null ||
                BindingOperations.GetBinding(regionTarget, ContentControl.ContentProperty) != null)
            {
                throw new InvalidOperationException("Content control has already a content");
            }

            // The content is reassigned on every change of the active views, so it becomes null
            // once no view is active.
            region.ActiveViews.CollectionChanged += delegate(object sender, NotifyCollectionChangedEventArgs args) { regionTarget.Content = region.ActiveViews.FirstOrDefault(); };
        }

        protected override IRegion CreateRegion()
        {
            return new Region(RegionType.SingleActiveView);
        }
    }
}
