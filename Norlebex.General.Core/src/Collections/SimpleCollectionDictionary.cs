#region Using Directives

using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

#endregion

namespace Norlebex.General.Core.Collections
{
    /// <summary>
    /// SimpleCollectionDictionary is a special type of dictionary. It associates a key with a list of values.
    /// <para/>
    /// This kind of dictionary allows that multiple values can be stored per key.
    /// </summary>
    public class SimpleCollectionDictionary<TKey,TValue> : IEnumerable<KeyValuePair<TKey, ICollection<TValue>>>
    {
        /// <summary>
        /// Stores the internal dictionary.
        /// </summary>
        private readonly Dictionary<TKey, ICollection<TValue>> _dictionary = new Dictionary<TKey, ICollection<TValue>>();

        /// <summary>
        /// Adds the specified key and value to the dictionary.
        /// <para/>
        /// If the value is already existing for the specified key, it is <b>not</b> double-added. 
        /// </summary>
        /// <param name="key">The key of the element to add.</param>
        /// <param name="value">The value of the element to add. </param>
        public void Add(TKey key, TValue value)
        {
            ICollection<TValue> valueList;
            if (_dictionary.TryGetValue(key, out valueList))
            {
                // This check is linear in the key's values and uses the values' default equality.
                if (!valueList.Contains(value))
                {
                    valueList.Add(value);
                }
            }
            else
            {
                // A new key starts with a one-element list.
                _dictionary.Add(key, new List<TValue> { value });
            }
        }

        /// <summary>
        /// Adds the range of values to the existing ones for the specified key.
        /// </summary>
        /// <param name="key">The key whose value to add.</param>
        /// <param name="manyValues">An <see cref="IEnumerable{T}"/> collection of objects that is added for the given key.</param>
        public void AddMany(TKey key, IEnumerable<TValue> manyValues)
        {
            ICollection<TValue> values;
            if (_dictionary.TryGetValue(key, out values))
            {
                // A new list replaces the old one, so collections previously obtained from the
                // indexer keep their old contents. Only existing values are filtered out, not
                // repeats within the input: existing [1] plus [2, 2] gives [1, 2, 2].
                var myList = new List<TValue>(values);
                myList.AddRange(manyValues.Where(value => !values.Contains(value)));

                _dictionary.Remove(key);
                _dictionary.Add(key, myList);
            }
            else
            {
                // For a new key, the input is stored as given, including repeats.
                _dictionary.Add(key, new List<TValue>(manyValues));
            }
        }

        /// <summary>
        /// Checks if the specified key-value-pair exists in the collection.
        /// </summary>
        /// <param name="key">The according key.</param>
        /// <param name="value">The accordint value.</param>
        /// <returns>True if the key-value-pair exists, otherwise false</returns>
        public bool Contains(TKey key, TValue value)
        {
            ICollection<TValue> values;
            return _dictionary.TryGetValue(key, out values) && values.Contains(value);
        }

        /// <summary>
        /// Removes all keys and values from the dictionary.
        /// </summary>
        public void Clear()
        {
            _dictionary.Clear();
        }

        /// <summary>
        /// Gets the number of key/values pair contained in the dictionary.
        /// </summary>
        /// <value>Returns an integer value.</value>
        public int Count
        {
            // This counts keys, not values. One key holding three values gives 1.
            get { return _dictionary.Count; }
        }

        /// <summary>
        /// Gets an enumerator for the dictionary.
        /// </summary>
        /// <returns>An enumerator.</returns>
        public IEnumerator<KeyValuePair<TKey, ICollection<TValue>>> GetEnumerator()
        {
            // The pairs expose the internal lists, so changing them changes the dictionary.
            return _dictionary.GetEnumerator();
        }

        /// <summary>
        /// Gets a value from the dictionary or an empty collection if there is no such key in the dictionary.
        /// </summary>
        /// <value>The collection of values associated with the key or else an empty one.</value>
        public ICollection<TValue> this[TKey key]
        {
            get
            {
                ICollection<TValue> value;
                // A missing key yields a new empty collection each time, and adding to it stores
                // nothing. An existing key yields the live internal list.
                return _dictionary.TryGetValue(key, out value) ? value : new Collection<TValue>();
            }
        }

        /// <summary>
        /// Gets all values from the dictionary.
        /// </summary>
        /// <value>The values as <see cref="IEnumerable{IEnumerable{TItems}}"/>.</value>
        public IEnumerable<IEnumerable<TValue>> Values
        {
            // These are the internal lists, typed only as IEnumerable.
            get { return _dictionary.Values; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
