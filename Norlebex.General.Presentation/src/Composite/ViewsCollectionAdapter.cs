/*
 * Presents a views collection with selected entries expanded. During enumeration each item is
 * offered to the item providers in order; the elements of the first non-null sequence returned are
 * yielded in the item's place. Items that no provider expands are yielded unchanged. Nested
 * collections that providers expose as INotifyCollectionChanged are subscribed, so changes to them
 * surface as a Reset notification here. Additions and removals in the wrapped collection surface
 * the same way, and any other action of the wrapped collection throws.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Composite
{
    public class ViewsCollectionAdapter : IViewsCollection
    {
        private readonly IViewsCollection _viewsCollection;
        private readonly IItemsProvider[] _itemsProvider;

        public ViewsCollectionAdapter(IViewsCollection viewsCollection, params IItemsProvider[] itemsProvider)
        {
            Guard.ArgumentNotNull(viewsCollection, "viewsCollection");
            Guard.ArgumentNotNull(itemsProvider, "itemsProvider");

            _viewsCollection = viewsCollection;
            _itemsProvider = itemsProvider;

            // Nested collections of the items already present are subscribed before listening for
            // later Add and Remove events.
            RegisterOrUnregisterChangedEvents(viewsCollection, true);
            _viewsCollection.CollectionChanged += OnViewsCollectionCollectionChanged;
        }

        public bool Contains(object value)
        {
            // Walks the expanded sequence, so it matches nested elements and unexpanded items. An
            // expanded item itself is not matched unless it also appears in its own output. Every
            // call queries the providers again.
            return ((IEnumerable<object>)this).Contains(value);
        }

        IEnumerator<object> IEnumerable<object>.GetEnumerator()
        {
            foreach (var item in _viewsCollection)
            {
                var provided = false;
                // The first provider that returns a non-null sequence wins. An empty sequence
                // still counts as provided, so that item then contributes nothing to the output.
                foreach (var itemsProvider in _itemsProvider)
                {
                    var items = itemsProvider.GetItems(item);
                    if (items != null)
                    {
                        foreach (var t in items)
                        {
                            yield return t;
                        }

                        provided = true;
                        break;
                    }
                }

                if (!provided)
                {
                    yield return item;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Delegates to the generic enumerator so both enumerations yield the same expanded
            // sequence.
            foreach (var item in (IEnumerable<object>)this)
            {
                yield return item;
            }
        }

        /// <summary>
        /// This collection is represented by chained views collection and check of nested values for change notification support.
        /// Simple new item add or remove to the chained collection or some to one of the item nested collection will cause Reset event.
        /// This behavior is close to Observable/Rx way of representing collection of collections.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        private void RegisterOrUnregisterChangedEvents(IEnumerable items, bool register)
        {
            foreach (var item in items)
            {
                INotifyCollectionChanged valuesSource = null;

                // The notifying collection is chosen by its own first-match search over
                // GetAsNotifyCollection. That search is independent of which provider expanded the
                // item in GetItems.
                foreach (var itemsProvider in _itemsProvider)
                {
                    valuesSource = itemsProvider.GetAsNotifyCollection(item);
                    if (valuesSource != null)
                    {
                        break;
                    }
                }

                if (valuesSource != null)
                {
                    if (register)
                        valuesSource.CollectionChanged += OnNotifyCollectionChangedCollectionChanged;
                    else
                        valuesSource.CollectionChanged -= OnNotifyCollectionChangedCollectionChanged;
                }
            }
        }

        void OnNotifyCollectionChangedCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaiseCollectionChanged();
        }

        void OnViewsCollectionCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Removed items have their nested collections unsubscribed, so later changes to
                // those collections no longer raise events here.
                RegisterOrUnregisterChangedEvents(e.OldItems, false);
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                RegisterOrUnregisterChangedEvents(e.NewItems, true);
            }
            else
            {
                // Reset, Replace and Move all end here.
                throw new System.NotSupportedException("Reset event of views collection not supported!");
            }

            RaiseCollectionChanged();
        }

        void RaiseCollectionChanged()
        {
            if (CollectionChanged != null)
            {
                // Every change is reported as Reset, because one wrapped item may stand for any
                // number of yielded elements and no single index describes the change.
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }
    }
}
