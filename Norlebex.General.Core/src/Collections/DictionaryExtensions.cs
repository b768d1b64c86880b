#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace Norlebex.General.Core.Collections
{
    /// <summary>
    /// Extension methods for dictionaries.
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Gets a value from a dictionary by a given key.
        /// </summary>
        /// <typeparam name="TKey">The key type.</typeparam>
        /// <typeparam name="TValue">The value type.</typeparam>
        /// <param name="dict">The dictionary.</param>
        /// <param name="key">The key used withinthe lookup.</param>
        /// <returns>The corresponding value if the key exists.</returns>
        /// <exception cref="ArgumentNullException">Parameter <paramref name="dict"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">Parameter <paramref name="key"/> not found in the dictionary.</exception>
        public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key)
        {
            Guard.ArgumentNotNull(dict, "dict");
            TValue local;
            // A missing key is reported as ArgumentException naming the key, not as
            // KeyNotFoundException.
            if (!dict.TryGetValue(key, out local))
            {
                throw new ArgumentException(Format.InvariantMaskNulls("no item found with name '{0}'", key));
            }

            return local;
        }

        /// <summary>
        /// Gets a key from a dictionary by a given value.
        /// </summary>
        /// <typeparam name="TKey">The key type.</typeparam>
        /// <typeparam name="TValue">The value type.</typeparam>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="value">The value used withinthe lookup.</param>
        /// <param name="key">The corresponding key, if exists.</param>
        /// <returns><c>true</c> if the value exists in the dictionary, otherwise <c>false</c></returns>
        /// <exception cref="ArgumentNullException">Parameter <paramref name="dictionary"/> is <c>null</c>.</exception>
        public static bool TryGetKey<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TValue value, out TKey key)
        {
            Guard.ArgumentNotNull(dictionary, "dictionary");
            // This is a linear scan over all pairs. Each stored value's own Equals is called, so
            // stored values must not be null.
            IEnumerable<TKey> keys = from t in dictionary where t.Value.Equals(value) select t.Key;
            // The query is deferred, and Any and First each run it. If several keys hold the
            // value, the first in dictionary enumeration order wins, which is not a defined order.
            if (keys.Any())
            {
                key = keys.First();
                return true;
            }
            key = default(TKey);
            return false;
        }

        /// <summary>
        /// Gets a key from a dictionary by a given value.
        /// </summary>
        /// <typeparam name="TKey">The key type.</typeparam>
        /// <typeparam name="TValue">The value type.</typeparam>
        /// <param name="dict">The dictionary.</param>
        /// <param name="value">The value used withinthe lookup.</param>
        /// <returns>The corresponding key if the value exists.</returns>
        /// <exception cref="ArgumentException">Parameter <paramref name="value"/> not found in the dictionary.</exception>
        public static TKey GetKey<TKey, TValue>(this IDictionary<TKey, TValue> dict, TValue value)
        {
            TKey variable;
            // The null check on the dictionary happens inside TryGetKey.
            if (!TryGetKey(dict, value, out variable))
            {
                throw new ArgumentException(Format.InvariantMaskNulls("not corresponding key found for value '{0}'", value));
            }

            return variable;
        }
    }
}
