using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Composite
{
    /// <summary>
    /// Represents a region in the UI where content can be placed.
    /// </summary>
    /// <remarks>
    /// The IRegion is a logical representation of the region, that is,
    /// where a view can be placed. A region can be associated
    /// with an UI element by using the <see cref="RegionManager"/> attached properties and the
    /// <see cref="IRegionManager"/>.
    /// </remarks>
    public class Region
        : IRegion
    {
        /// <summary>
        /// Fixed at construction; decides how ActiveViews and Activate behave.
        /// </summary>
        private readonly RegionType _regionType;
        private ObservableCollection<ItemMetadata> _itemMetadataCollection;
        private IViewsCollection _views;
        private IViewsCollection _activeViews;
        private ViewsCollectionChangedMonitor _viewsCollectionChangedMonitor;

        /// <summary>
        /// Raised once per combined activation change, with lists of deactivated and activated
        /// views.
        /// </summary>
        public event EventHandler<RegionActiveViewsChangedEventArgs> ActiveViewsChanged;

        /// <summary>
        /// Initializes a new instance of <see cref="Region"/>.
        /// </summary>
        public Region()
            : this(RegionType.MultipleActiveViews)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Region"/>.
        /// </summary>
        /// <param name="regionType">Type of the region. This type depends whether the region
        /// can have 0, 1 or multiple active views</param>
        public Region(RegionType regionType)
        {
            _regionType = regionType;
        }

        /// <summary>
        /// Gets the collection of views in the region, along with their associated
        /// <see cref="ItemMetadata"/>.
        /// </summary>
        /// <value>The collection of views in the region along with their associated
        /// <see cref="ItemMetadata"/>.</value>

        public IViewsCollection Views
        {
            // Created lazily over the metadata collection and includes every view.
            get
            {
                if (_views == null)
                {
                    _views = new ViewsCollection(ItemMetadataCollection, x => true);
                }
                return _views;
            }
        }

        /// <summary>
        /// Gets the collection of active views in the region, along with their associated
        /// <see cref="ItemMetadata"/>.
        /// </summary>
        /// <value>The collection of active views in the region along with their associated
        /// <see cref="ItemMetadata"/>.</value>
        public IViewsCollection ActiveViews
        {
            get
            {
                // In an all-active region the active views are simply all views, and no separate
                // active collection is created.
                if (_regionType == RegionType.AllActiveViews)
                    return Views;

                // Filters on each item's active flag, so changes to IsActive show up here.
                if (_activeViews == null)
                    _activeViews = new ViewsCollection(ItemMetadataCollection, x => x.IsActive);

                return _activeViews;
            }
        }

        /// <summary>
        /// Adds a new view to the region.
        /// </summary>
        /// <param name="view">The content to add.</param>
        /// <returns>The <see cref="IRegionManager"/> that was used to add the view.</returns>
        public IRegionManager Add(object view)
        {
            return Add(view, null, false);
        }

        /// <summary>
        /// Adds a new view to the region.
        /// </summary>
        /// <param name="view">The content to add.</param>
        /// <param name="viewName">The name of the view. The name can be used to retrieve it later by calling <see cref="Region.GetView"/>.</param>
        /// <returns>The <see cref="IRegionManager"/> that was used to add the view.</returns>
        public IRegionManager Add(object view, string viewName)
        {
            Guard.ArgumentNotNullOrEmpty(viewName, nameof(viewName));
            return Add(view, viewName, false);
        }

        /// <summary>
        /// Adds a new view to the region.
        /// </summary>
        /// <param name="view">The content to add.</param>
        /// <param name="viewName">The name of the view. The name can be used to retrieve it later by calling <see cref="Region.GetView"/>.</param>
        /// <param name="createRegionManagerScope">When <see langword="true"/> a new region manager will be created, otherwise the current one is used.</param>
        /// <returns>The <see cref="IRegionManager"/> that was used to add the view.</returns>
        public IRegionManager Add(object view, string viewName, bool createRegionManagerScope)
        {
            // A new scope gives the view its own region manager; otherwise the region's current
            // manager, possibly null, is used.
            var manager = createRegionManagerScope
                              ? RegionManager.CreateRegionManager()
                              : RegionManager;

            InnerAdd(view, viewName, manager);

            return manager;
        }

        /// <summary>
        /// Removes a view from the region.
        /// </summary>
        /// <param name="view">The view to remove.</param>
        public void Remove(object view)
        {
            // Throws for a null view or one not in the region.
            var itemMetadata = GetItemMetadataOrThrow(view);
            ItemMetadataCollection.Remove(itemMetadata);
            var dependencyObject = view as DependencyObject;
            if (dependencyObject != null)
            {
                // The view's manager is cleared only if it is this region's manager, so a manager
                // set by someone else stays.
                if (Norlebex.General.Presentation.Composite.RegionManager.GetRegionManager(dependencyObject) == RegionManager)
                {
                    dependencyObject.ClearValue(Norlebex.General.Presentation.Composite.RegionManager.RegionManagerProperty);
                }
            }
        }

        /// <summary>
        /// Marks an existing view as active.
        /// </summary>
        /// <seealso cref="IRegion.Deactivate"/>
        /// <param name="view">The view to activate.</param>
        public void Activate(object view)
        {
            switch (_regionType)
            {
                // Only the current first active view is deactivated; activating the view already
                // active yields no deactivation.
                case RegionType.SingleActiveView:
                    var deactivated = new List<object>();
                    var activated = new List<object> {view};
                    var firstOrDefaultView = ActiveViews.FirstOrDefault();
                    if ((firstOrDefaultView != null) && (firstOrDefaultView != view))
                    {
                        deactivated.Add(firstOrDefaultView);
                    }

                    UpdateActiveViews(deactivated, activated);
                    break;
                default:
                    // Other region types just activate the view; for all-active regions this only
                    // sets the flag, as every view is already active.
                    CombinedEventsAction(() => ActivateMetadata(view));
                    break;
            }
        }

        /// <summary>
        /// Marks an existing view as inactive.
        /// </summary>
        /// <seealso cref="IRegion.Activate"/>
        /// <param name="view">The view to deactivate.</param>
        public void Deactivate(object view)
        {
            switch (_regionType)
            {
                // Views of an all-active region cannot become inactive.
                case RegionType.AllActiveViews:
                    throw new InvalidOperationException("Deactivate is not possible");
                default:
                    CombinedEventsAction(() => DeactivateMetadata(view));
                    break;
            }
        }

        /// <summary>
        /// Updates the <see cref="ActiveViews"/> collection by deactivating the views
        /// in <paramref name="deactivatedViews"/> and activating the ones in
        /// <paramref name="activatedViews"/>.
        /// </summary>
        /// <param name="deactivatedViews">The views that need to be deactivated.</param>
        /// <param name="activatedViews">The views that need to be activated.</param>
        public void UpdateActiveViews(IEnumerable<object> deactivatedViews, IEnumerable<object> activatedViews)
        {
            // All changes are combined so listeners get one notification for the whole update.
            CombinedEventsAction(() =>
            {
                foreach (var view in deactivatedViews)
                {
                    // Views not currently active are skipped; views not in the region still throw
                    // when activated.
                    if (ActiveViews.Contains(view)) DeactivateMetadata(view);
                }

                foreach (var view in activatedViews)
                {
                    ActivateMetadata(view);
                }
            });
        }

        /// <summary>
        /// Returns the view instance that was added to the region
        /// using a specific name.
        /// </summary>
        /// <param name="viewName">Name used when adding the view to the <see cref="IRegion"/>.</param>
        /// <returns>The view if found; otherwise <see langword="null" /></returns>
        public object GetView(string viewName)
        {
            Guard.ArgumentNotNullOrEmpty(viewName, nameof(viewName));

            // Names are unique within the region, so the first match is the only one.
            var info = ItemMetadataCollection.FirstOrDefault(x => x.Name == viewName);
            if (info != null)
            {
                return info.Item;
            }
            return null;
        }

        /// <summary>
        /// The RegionManager managing this region. This is needed to support scenarios where a Region
        /// is managed by more than one RegionManager.
        /// </summary>
        public IRegionManager RegionManager { get; set; }

        protected ObservableCollection<ItemMetadata> ItemMetadataCollection
        {
            get
            {
                if (_itemMetadataCollection == null)
                {
                    _itemMetadataCollection = new ObservableCollection<ItemMetadata>();
                }
                return _itemMetadataCollection;
            }
        }

        private void InnerAdd(object view, string name, IRegionManager regionManager)
        {
            // The same instance may appear only once; equality is by reference for objects without
            // overloads.
            var existingItemInfo = ItemMetadataCollection.FirstOrDefault(x => x.Item == view);
            if (existingItemInfo != null)
            {
                throw new InvalidOperationException("view already exists");
            }
            var newItemInfo = new ItemMetadata(view);
            // A null or empty name leaves the view unnamed; unnamed views never clash.
            if (!string.IsNullOrEmpty(name))
            {
                var existingItemInfoWithName = ItemMetadataCollection.FirstOrDefault(x => x.Name == name);
                if (existingItemInfoWithName != null)
                {
                    throw new InvalidOperationException("region already exists");
                }
                newItemInfo.Name = name;
            }

            // The region manager is attached before the view is added, so collection listeners
            // already see it set.
            var contextAsDependencyObject = view as DependencyObject;
            if (contextAsDependencyObject != null)
            {
                Norlebex.General.Presentation.Composite.RegionManager.SetRegionManager(contextAsDependencyObject, regionManager);
            }

            ItemMetadataCollection.Add(newItemInfo);
        }

        private ItemMetadata GetItemMetadataOrThrow(object view)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));

            var itemMetadata = ItemMetadataCollection.FirstOrDefault(x => x.Item == view);
            if (itemMetadata == null)
            {
                throw new ArgumentException("view is not in the region");
            }
            return itemMetadata;
        }

        private void ActivateMetadata(object view)
        {
            var itemMetadata = GetItemMetadataOrThrow(view);
            // Setting the flag only on change avoids extra notifications.
            if (!itemMetadata.IsActive)
            {
                itemMetadata.IsActive = true;
            }
        }

        private void DeactivateMetadata(object view)
        {
            var itemMetadata = GetItemMetadataOrThrow(view);
            if (itemMetadata.IsActive)
            {
                itemMetadata.IsActive = false;
            }
        }

        /// <summary>
        /// Creates the monitor on first use, over ActiveViews, so only active-view changes reach
        /// ActiveViewsChanged.
        /// </summary>
        private void CombinedEventsAction(Action actionToExecute)
        {
            if (_viewsCollectionChangedMonitor == null)
            {
                _viewsCollectionChangedMonitor = new ViewsCollectionChangedMonitor(ActiveViews);
                _viewsCollectionChangedMonitor.CollectionChanged += OnViewsCollectionChangedMonitorOnCollectionChanged;
            }

            // Disposal ends combining, so an exception inside the action still raises the combined
            // event for the changes made.
            using (_viewsCollectionChangedMonitor.CombineEvents())
            {
                actionToExecute.Invoke();
            }
        }

        private void OnViewsCollectionChangedMonitorOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Null old or new items become empty lists, so handlers never see null.
            ActiveViewsChanged.Notify(this, new RegionActiveViewsChangedEventArgs(notifyCollectionChangedEventArgs.OldItems == null ? new List<object>() : notifyCollectionChangedEventArgs.OldItems.Cast<object>().ToList(), notifyCollectionChangedEventArgs.NewItems == null ? new List<object>() : notifyCollectionChangedEventArgs.NewItems.Cast<object>().ToList()));
        }
    }
}
