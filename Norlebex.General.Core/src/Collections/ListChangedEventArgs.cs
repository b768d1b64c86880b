/*
 * Event data for a change to a list: a ListAction kind plus the items concerned, which the sender
 * adds one at a time through AddItem.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace Norlebex.General.Core.Collections
{
    public enum ListAction
    {
        Add,
        Remove,
        Change,
        Reset
    }

    public class ListChangedEventArgs<T> : EventArgs
    {
        public void AddItem(T item)
        {
            _items.Add(item);
        }

        public ListAction Action { get; set; }

        /// <summary>
        /// Returned through an iterator, so callers get only an enumerable view and never the
        /// backing List itself.
        /// </summary>
        public IEnumerable<T> Items
        {
            get
            {
                foreach (var item in _items)
                {
                    yield return item;
                }
            }
        }

        private readonly List<T> _items = new List<T>();
    }
}
