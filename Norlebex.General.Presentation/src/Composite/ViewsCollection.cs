/*
 * Keeps a read-only, filtered list of the Item values of an observable collection of ItemMetadata,
 * and keeps it in step with that source. Initialize fills the list and subscribes to each entry's
 * MetadataChanged. Source Add and Remove events become matching Add and Remove notifications,
 * limited to the items that pass the filter or are currently shown. Any other source action
 * triggers Reset, which rebuilds the list and raises a Reset notification. When an entry's
 * metadata changes, its item is added or removed according to whether the filter now accepts it.
 * Every IList mutator throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Norlebex.General.Presentation.Composite
{
    public class ViewsCollection : IViewsCollection, IList
    {
        private readonly ObservableCollection<ItemMetadata> _subjectCollection;
        private readonly Predicate<ItemMetadata> _filter;

        /// <summary>
        /// Holds the admitted Item values, not their metadata. The initial fill follows source
        /// order, but later matches are appended at the end regardless of their position in the
        /// source.
        /// </summary>
        private readonly List<object> _filteredCollection = new List<object>();

        public ViewsCollection(ObservableCollection<ItemMetadata> list, Predicate<ItemMetadata> filter)
        {
            _subjectCollection = list;
            _filter = filter;

            Initialize();

            _subjectCollection.CollectionChanged += OnUnderlyingCollectionChanged;
        }

        public bool Contains(object value)
        {
            return _filteredCollection.Contains(value);
        }

        public IEnumerator<object> GetEnumerator()
        {
            return _filteredCollection.GetEnumerator();
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void AddAndNotify(object item)
        {
            // Wraps the single item in a list so it goes through the same path and notification
            // shape as a batch.
            AddAndNotify(new List<object>(new[] { item }));
        }

        private void AddAndNotify(IList items)
        {
            if (items.Count > 0)
            {
                _filteredCollection.AddRange(items.Cast<object>());
                // This constructor gives no starting index, so the event reports -1 even though
                // the items always land at the end.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items));
            }
        }

        private void RemoveAndNotify(object item)
        {
            RemoveAndNotify(new List<object>(new[] { item }));
        }

        private void RemoveAndNotify(IList items)
        {
            if (items.Count > 0)
            {
                // A position is reported only for a single removal, and it must be read before the
                // item is removed. For example, removing c from [a,b,c] reports index 2. Several
                // items need not be contiguous, so they are reported with -1.
                var oldItemIndex = -1;
                if (items.Count == 1)
                {
                    oldItemIndex = _filteredCollection.IndexOf(items[0]);
                }

                foreach (var item in items)
                {
                    _filteredCollection.Remove(item);
                }

                OnCollectionChanged(
                    new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, items, oldItemIndex));
            }
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            var handler = CollectionChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Detaches from the entries still in the source before Initialize attaches again. Each
        /// surviving entry therefore keeps exactly one handler, not two.
        /// </summary>
        private void Reset()
        {
            // detach all itemMetaData events
            foreach (var metadata in _subjectCollection)
            {
                metadata.MetadataChanged -= OnItemMetadataChanged;
            }

            _filteredCollection.Clear();
            Initialize();

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        void Initialize()
        {
            foreach (var metadata in _subjectCollection)
            {
                metadata.MetadataChanged += OnItemMetadataChanged;
                // The filter is invoked for every entry, so a null filter makes construction
                // throw.
                if (_filter(metadata))
                {
                    _filteredCollection.Add(metadata.Item);
                }
            }
        }

        void OnUnderlyingCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var filteredItems = new List<object>();

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Every new entry is hooked, even one the filter rejects now, so that a later
                    // metadata change can still admit it.
                    foreach (ItemMetadata metadata in e.NewItems)
                    {
                        metadata.MetadataChanged += OnItemMetadataChanged;
                        if (_filter(metadata))
                        {
                            filteredItems.Add(metadata.Item);
                        }
                    }

                    AddAndNotify(filteredItems);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Only items currently shown are collected. The Remove notification therefore
                    // never names an item the listener was not given.
                    foreach (ItemMetadata metadata in e.OldItems)
                    {
                        metadata.MetadataChanged -= OnItemMetadataChanged;
                        if (_filteredCollection.Contains(metadata.Item))
                        {
                            filteredItems.Add(metadata.Item);
                        }
                    }

                    RemoveAndNotify(filteredItems);
                    break;
                // Replace, Move and Reset all fall through to a full rebuild.
                default:
                    Reset();
                    break;
            }
        }

        void OnItemMetadataChanged(object sender, EventArgs e)
        {
            // Any sender that is not an ItemMetadata makes this cast throw InvalidCastException.
            var metadata = (ItemMetadata)sender;

            // An entry that left the source by a clear or a replace, which Reset cannot detach, is
            // detached here instead of shown again.
            if (!_subjectCollection.Contains(metadata))
            {
                metadata.MetadataChanged -= OnItemMetadataChanged;
                return;
            }

            // The filter is re-evaluated, and the item is moved only when its membership flips. A
            // change that leaves it on the same side raises nothing.
            if (_filteredCollection.Contains(metadata.Item))
            {
                if (!_filter(metadata))
                {
                    RemoveAndNotify(metadata.Item);
                }
            }
            else
            {
                if (_filter(metadata))
                {
                    AddAndNotify(metadata.Item);
                }
            }
        }

        public int Add(object value)
        {
            throw new InvalidOperationException("No adding allowed on read-only collection!");
        }

        public void Clear()
        {
            throw new InvalidOperationException("No clearing allowed on read-only collection!");
        }

        public int IndexOf(object value)
        {
            return _filteredCollection.IndexOf(value);
        }

        public void Insert(int index, object value)
        {
            throw new InvalidOperationException("No inserting allowed on read-only collection!");
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public void Remove(object value)
        {
            throw new InvalidOperationException("No removing allowed on read-only collection!");
        }

        public void RemoveAt(int index)
        {
            throw new InvalidOperationException("No removing allowed on read-only collection!");
        }

        /// <summary>
        /// Reads go straight to the filtered list, so an index outside 0..Count-1 throws. Writes
        /// always throw.
        /// </summary>
        public object this[int index]
        {
            get { return _filteredCollection[index]; }
            set { throw new InvalidOperationException("No set operation allowed on read-only collection!"); }
        }

        public void CopyTo(Array array, int index)
        {
            _filteredCollection.CopyTo((object[])array, index);
        }

        public int Count
        {
            get { return _filteredCollection.Count; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return _filteredCollection; }
        }
    }
}
