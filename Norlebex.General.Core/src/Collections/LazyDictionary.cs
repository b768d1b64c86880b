#region Using Directives

using System;
using System.Collections.Generic;
using System.Threading;

#endregion

namespace Norlebex.General.Core.Collections
{
    /// <summary>
    /// Special implementation of a dictionary that provides just in time (Lazy) insertion of items.
    /// </summary>
    /// <typeparam name="TKey">The type of the key.</typeparam>
    /// <typeparam name="TValue">The type of value.</typeparam>
    public sealed class LazyDictionary<TKey, TValue>
    {
        /// <summary>
        /// The dictionary that stores <see cref="TKey"/> and <see cref="TValue"/> pairs.
        /// </summary>
        private readonly Dictionary<TKey, TValue> _dict = new Dictionary<TKey, TValue>();

        /// <summary>
        /// The value lookup methods used to get a new <see cref="TValue"/> when requested <see cref="TKey"/> is not found.
        /// </summary>
        private readonly Func<TKey,TValue> _lookup;

        /// <summary>
        /// The transaction start method.
        /// </summary>
        private readonly Action _enterTransaction;
        
        /// <summary>
        /// The transaction end method.
        /// </summary>
        private readonly Action _leaveTransaction;

        /// <summary>
        /// Creates a new lazy dictionary instance.
        /// </summary>
        /// <param name="lookup">The value lookup method that resolves a value given a key.</param>
        public LazyDictionary(Func<TKey, TValue> lookup) : this(lookup, () => { }, () => { }) { }

        /// <summary>
        /// Creates a new synchronized lazy dictionary.
        /// </summary>
        /// <param name="lookup">The value lookup method.</param>
        /// <returns>An instance of a synchronized <see cref="LazyDictionary{TKey,TValue}"/></returns>
        public static LazyDictionary<TKey, TValue> CreateSynchronized(Func<TKey, TValue> lookup)
        {
            // Each synchronized instance locks on its own private object, which outside code
            // cannot lock on.
            object syncRoot = new object();
            // Monitor is reentrant, so nested calls on one thread do not deadlock.
            return new LazyDictionary<TKey, TValue>(lookup, () => Monitor.Enter(syncRoot), () => Monitor.Exit(syncRoot));
        }

        /// <summary>
        /// Creates a new <see cref="LazyDictionary{TKey,TValue}"/> instance.
        /// </summary>
        /// <param name="lookup">The value lookup method to use.</param>
        /// <param name="enterTransaction">The enter transaction method.</param>
        /// <param name="leaveTransaction">The leave transaction method.</param>
        private LazyDictionary(Func<TKey,TValue> lookup, Action enterTransaction, Action leaveTransaction)
        {
            // All three are required. The public constructor passes no-op actions, so that variant
            // runs without locking.
            _lookup = Guard.ArgumentNotNull(lookup, "lookup");
            _enterTransaction = Guard.ArgumentNotNull(enterTransaction, "enterTransaction");
            _leaveTransaction = Guard.ArgumentNotNull(leaveTransaction, "leaveTransaction");
        }

        /// <summary>
        /// The value for specified <paramref name="key"/> or if not found a new <see cref="TValue"/> instance.
        /// </summary>
        /// <param name="key">The key to look up.</param>
        /// <returns>The value for the given <paramref name="key"/>.</returns>
        public TValue this[TKey key]
        {
            get { return GetValue(key); }
        }

        /// <summary>
        /// Gets a value by key.
        /// </summary>
        /// <param name="key">The key to resolve.</param>
        /// <returns>The value corresponding to the key.</returns>
        public TValue GetValue(TKey key)
        {
            // Enter is called outside the try block, so a failed enter does not trigger a leave.
            _enterTransaction();
            try
            {
                TValue value;
                if (!_dict.TryGetValue(key, out value))
                {
                    // The lookup runs inside the transaction, holding the lock in the synchronized
                    // variant. If it throws, nothing is stored and the next call for that key
                    // tries again. Null results are cached like any other value.
                    _dict.Add(key, value = _lookup(key));
                }
                return value;
            }
            finally
            {
                _leaveTransaction();
            }
        }

        /// <summary>
        /// Tries to get a value by key.
        /// </summary>
        /// <param name="key">The key to lookup.</param>
        /// <param name="value">the value to resolve from the key.</param>
        /// <returns><c>true</c> if the key could be resolved, otherwise <c>false</c>.</returns>
        public bool TryGetValue(TKey key, out TValue value)
        {
            _enterTransaction();
            try
            {
                // The lookup is never called here, so only keys that were already resolved return
                // true.
                return _dict.TryGetValue(key, out value);
            }
            finally
            {
                _leaveTransaction();
            }
        }

        /// <summary>
        /// Gets the wrapped instance of the internal dictionary.
        /// </summary>
        public Dictionary<TKey,TValue> WrappedInstance
        {
            // Access through this dictionary bypasses the enter and leave actions, so it is not
            // synchronized.
            get { return _dict; }
        }
    }
}
