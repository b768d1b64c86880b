using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Composite
{
    /// <summary>
    /// Monitors the <see cref="IViewsCollection"/> source collection changed events and enables
    /// the grouping mode.
    /// </summary>
    /// <remarks>
    /// The grouping mode wait until <see cref="ExitCombineEvents"/> is called while it stores the
    /// different collection changed events of the source collection to join them and
    /// notify only once.
    /// This class is used for adding a series of views to the source <see cref="IViewsCollection"/>
    /// and have only one collection changed notification. If we don't do this then controls which are
    /// monitoring the source collection would receive a flood of single notifications, causing
    /// performance issues.
    /// </remarks>
    internal class ViewsCollectionChangedMonitor
    {
        /// <summary>
        /// Collects change events of a views collection and, while combining, raises them as one
        /// Replace.
        /// </summary>
        private readonly IViewsCollection _viewsCollection;

        /// <summary>
        /// Nesting counter; events go out only when the outermost combining scope ends.
        /// </summary>
        private uint _combineEvents;

        private readonly List<object> _combinedOldItems;

        private readonly List<object> _combinedNewItems;

        public ViewsCollectionChangedMonitor(IViewsCollection viewsCollectionToMonitor)
        {
            _viewsCollection = Guard.ArgumentNotNull(viewsCollectionToMonitor, nameof(viewsCollectionToMonitor));
            _viewsCollection.CollectionChanged += OnViewsCollectionOnCollectionChanged;
            _combinedOldItems = new List<object>();
            _combinedNewItems = new List<object>();
        }

        public event EventHandler<NotifyCollectionChangedEventArgs> CollectionChanged;

        /// <summary>
        /// Each call must be disposed exactly once; extra exits throw.
        /// </summary>
        public IDisposable CombineEvents()
        {
            EnterCombineEvents();
            return new DelegateDisposable(ExitCombineEvents, true);
        }

        private void EnterCombineEvents()
        {
            _combineEvents++;
        }

        private bool IsCombiningEvents()
        {
            return _combineEvents != 0;
        }

        private void ExitCombineEvents()
        {
            if (!IsCombiningEvents())
            {
                throw new InvalidOperationException("Combining Events mode is not active; Call EnterCombineEvents to activate Combining Events mode");
            }

            _combineEvents--;

            // Inner scope ended; keep collecting until the outermost ends.
            if (IsCombiningEvents()) return;

            // An empty scope raises nothing.
            if (_combinedOldItems.Any() || _combinedNewItems.Any())
            {
                // Lists are cleared after notifying, so handlers must copy them if kept. Example:
                // A deactivated then B activated gives one Replace with new [B] and old [A].
                CollectionChanged.Notify(this, new NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Replace, _combinedNewItems, _combinedOldItems));
                _combinedOldItems.Clear();
                _combinedNewItems.Clear();
            }
        }

        private void OnViewsCollectionOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            if (IsCombiningEvents())
            {
                MergeDistinctItems(_combinedOldItems, notifyCollectionChangedEventArgs.OldItems);
                MergeDistinctItems(_combinedNewItems, notifyCollectionChangedEventArgs.NewItems);
            }
            else
            {
                CollectionChanged.Notify(this, notifyCollectionChangedEventArgs);
            }
        }

        private void MergeDistinctItems(List<object> destinationList, IEnumerable listToMerge)
        {
            if (listToMerge != null)
            {
                // Adds only items not already collected, so a view changed twice appears once; an
                // item may still sit in both lists.
                destinationList.AddRange(listToMerge.Cast<object>().Except(destinationList));
            }
        }
    }
}
