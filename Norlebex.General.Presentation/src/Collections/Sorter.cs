using System;
using System.Collections;
using System.ComponentModel;

namespace Norlebex.General.Presentation.Collections
{
    /// <summary>
    /// Compares items of type <typeparamref name="T"/> with a comparison, in the given direction.
    /// </summary>
    public class Sorter<T> : IComparer
    {
        private readonly Comparison<T> _compare;
        private readonly ListSortDirection _direction;

        public Sorter(Comparison<T> compare, ListSortDirection direction)
        {
            _compare = compare;
            _direction = direction;
        }

        public int Compare(object x, object y)
        {
            var result = _compare((T)x, (T)y);
            return _direction == ListSortDirection.Ascending ? result : -result;
        }
    }
}
