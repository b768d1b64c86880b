/*
 * Adds a set difference that compares items by a derived key, through an equality comparer built
 * from that key function.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.Extensions
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<TItem> Except<TItem, TComparison>(this IEnumerable<TItem> source,
            IEnumerable<TItem> excludedItems, Func<TItem, TComparison> comparer)
        {
            // Example: devices with Ids {1, 2, 3} except devices with Ids {2} yields the devices
            // with Ids 1 and 3, each Id once.
            return source.Except(excludedItems, new FuncEqualityComparer<TItem, TComparison>(comparer));
        }
    }

    class FuncEqualityComparer<TObject, TComparison> : IEqualityComparer<TObject>
    {
        readonly Func<TObject, TComparison> _comparison;

        public FuncEqualityComparer(Func<TObject, TComparison> comparison)
        {
            _comparison = comparison;
        }

        public bool Equals(TObject x, TObject y)
        {
            return object.Equals(_comparison.Invoke(x), _comparison.Invoke(y));
        }

        public int GetHashCode(TObject obj)
        {
            // Hashing by the key puts items that Equals treats as equal into the same bucket.
            return _comparison.Invoke(obj).GetHashCode();
        }
    }

}
