#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Norlebex.General.Core.Expression;

#endregion

namespace Norlebex.General.Core.Collections
{
    /// <summary>
    /// Extension methods for enumerables and collections.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Returns a distinct collection from an <see cref="IEnumerable{T}" /> collection where the instances are qualified by a key-selection delegate. 
        /// </summary>
        /// <typeparam name="TValue">The type that defines the main collection.</typeparam>
        /// <typeparam name="TKey">The type that defines the key.</typeparam>
        /// <param name="this">The collection that should be checked and if needed trimmed, must not be <c>null</c>, but maybe empty.</param>
        /// <param name="keySelector">The delegate used to extract the key.</param>
        /// <param name="preferenceFunc">The preference function.</param>
        /// <returns>A new <see cref="IEnumerable{TValue}"/> distinct collection.</returns>
        /// <exception cref="ArgumentNullException">Parameter <c>collection</c> (<paramref name="keySelector"/>) or <paramref name="preferenceFunc"/> are <c>null</c>.</exception>      
        public static IEnumerable<TValue> DistinctByWithPreference<TValue, TKey>(this IEnumerable<TValue> @this, Func<TValue, TKey> keySelector, Func<TValue, TValue, TValue> preferenceFunc)
        {
            // Keys are matched with the default equality comparer of TKey, so the key type's own
            // Equals and GetHashCode decide what counts as a duplicate.
            return DistinctByWithPreference(@this, keySelector, preferenceFunc, EqualityComparer<TKey>.Default);
        }

        /// <summary>
        /// Returns a distinct collection from an <see cref="IEnumerable{T}"/> collection where the instances are qualified by a key-selection delegate. 
        /// </summary>
        /// <typeparam name="TValue">The type that defines the main collection.</typeparam>
        /// <typeparam name="TKey">The type that defines the key.</typeparam>
        /// <param name="this">The collection that should be checked and if needed trimmed, must not be <c>null</c>, but maybe empty.</param>
        /// <param name="keySelector">The delegate used to extract the key.</param>
        /// <param name="preferenceFunc">The preference function.</param>
        /// <param name="equalityComparer">The equality comparer.</param>
        /// <returns>A new <see cref="IEnumerable{TValue}"/> distinct collection.</returns>
        /// <exception cref="ArgumentNullException">Parameter <c>collection</c> (<paramref name="keySelector"/>) or <paramref name="preferenceFunc"/> are <c>null</c>.</exception>      
        public static IEnumerable<TValue> DistinctByWithPreference<TValue, TKey>(this IEnumerable<TValue> @this, Func<TValue,TKey> keySelector, Func<TValue,TValue,TValue> preferenceFunc, IEqualityComparer<TKey> equalityComparer)
        {
            // A null comparer makes Dictionary fall back to the default comparer. A key selector
            // that returns null makes the dictionary throw ArgumentNullException.
            var dict = new Dictionary<TKey, TValue>(equalityComparer);

            // The whole source is read here, before returning, unlike the deferred LINQ operators.
            // Later changes to the source are not reflected in the result.
            foreach (var value in @this)
            {
                var key = keySelector(value);
                if (!dict.ContainsKey(key))
                {
                    dict[key] = value;
                }
                else
                {
                    // The preference function gets the current winner first and the new item
                    // second, and its result replaces the winner. For values a1, a2, a3 sharing
                    // one key, the stored value is pref(pref(a1, a2), a3).
                    dict[key] = preferenceFunc(dict[key], value);
                }
            }

            // The order of the result is that of Dictionary value enumeration. It is not specified
            // to follow first appearance in the source.
            return dict.Values;
        }

        /// <summary>
        /// Returns the index of the first element in an enumerable that maches a predicate.
        /// <para/>
        /// Hint on performance: This is a O(N) operation (computational complexity).
        /// </summary>
        /// <typeparam name="T">The generic type of elements.</typeparam>
        /// <param name="coll">an enumerable, must not be <c>null</c>.</param>
        /// <param name="pred">a predicate function, must not be <c>null</c>.</param>
        /// <returns>The index of the first matching element or -1 if no matching element was found.</returns>
        /// <exception cref="ArgumentException"><paramref name="coll"/> was <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><paramref name="pred"/> was <c>null</c>.</exception>
        public static int FindIndex<T>(this IEnumerable<T> coll, Predicate<T> pred)
        {
            Guard.ArgumentNotNull(coll, "coll");
            Guard.ArgumentNotNull(pred, "pred");
            // Positions are zero-based and follow enumeration order. Enumeration stops at the
            // first match, so later items of a lazy sequence are never produced.
            int i = 0;
            foreach (var item in coll)
            {
                if (pred(item))
                {
                    return i;
                }
                i++;
            }
            return -1;
        }

        /// <summary>
        /// Returns the index of the first element in an array that maches a predicate.
        /// <para/>
        /// Hint on performance: This is a O(N) operation (computational complexity).
        /// </summary>
        /// <typeparam name="T">The generic type of elements.</typeparam>
        /// <param name="coll">an array, must not be <c>null</c>.</param>
        /// <param name="pred">a predicate function, must not be <c>null</c>.</param>
        /// <returns>The index of the first matching element or <c>-1</c> if no matching element was found.</returns>
        /// <exception cref="ArgumentException"><paramref name="coll"/> was <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><paramref name="pred"/> was <c>null</c>.</exception>
        public static int FindIndex<T>(this T[] coll, Predicate<T> pred)
        {
            // This overload is chosen for arrays because it is more specific than the IEnumerable
            // one. Array.FindIndex throws ArgumentNullException for a null array or predicate.
            return Array.FindIndex(coll, pred);
        }

        /// <summary>
        /// Performs the specified action on each item of the <c>IEnumerable</c> collection.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="coll">The coll, if null nothing will happen.</param>
        /// <param name="action">The action will be performed for every item use, not <c>null</c> will cause <see cref="ArgumentNotNullException"/> exception.</param>
        /// <exception cref="ArgumentNullException"><paramref name="action"/> is null.</exception>
        public static void Foreach<T>(this IEnumerable<T> coll, Action<T> action)
        {
            // The action is checked before the null-collection shortcut, so a null action throws
            // even when the collection is null.
            Guard.ArgumentNotNull(action, "action");
            if (coll == null)
            {
                return;
            }
            foreach (T item in coll)
            {
                action(item);
            }
        }

        /// <summary>
        /// Performs the specified action on each item of the <c>IEnumerable</c> collection.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="coll">The collection of items.</param>
        /// <param name="action">The action will be performed for every item use.</param>
        /// <exception cref="ArgumentNullException"><paramref name="action"/> is null.</exception>
        public static void Foreach<T>(this IEnumerable<T> coll, Action<T, int> action)
        {
            Guard.ArgumentNotNull(action, "action");
            if (coll == null)
            {
                return;
            }
            var i = 0;
            foreach (T item in coll)
            {
                // The post-increment passes the position before counting up, so the first item
                // gets index 0.
                action(item, i++);
            }
        }

        /// <summary>
        /// Checks if the enumerable collection is <c>null</c> or contains no elements.
        /// </summary>
        /// <typeparam name="T">The type of the elements in the enumerable.</typeparam>
        /// <param name="enumerable">The <see cref="IEnumerable{T}"/>, may be <c>null</c> it.</param>
        /// <returns><c>true</c> if enumerable is <c>null</c> or contains no elements, otherwise <c>false</c>.</returns>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
        {
            // Any pulls at most one element, but on a lazy sequence that still starts an
            // enumeration and runs its side effects.
            return enumerable == null || !enumerable.Any();
        }

        /// <summary>
        /// Checks if the <see cref="ICollection{T}"/> is either <c>null</c> or contains no elements.
        /// <para/>
        /// When the enumerable is <c>null</c> this method allways returns <c>true</c>
        /// </summary>
        /// <typeparam name="T">The type of elements in the <see cref="ICollection{T}"/>.</typeparam>
        /// <param name="enumerable">A <see cref="ICollection{T}"/>, may be <c>null</c>.</param>
        /// <returns>
        /// <c>true</c> when the <paramref name="enumerable"/> is either <c>null</c> or contains no elements, otherwise <c>false</c>.
        /// </returns>
        public static bool IsNullOrEmpty<T>(this ICollection<T> enumerable)
        {
            // For lists and other collections this overload wins over the IEnumerable one, so
            // Count is read without enumerating.
            return enumerable == null || enumerable.Count == 0;
        }

        /// <summary>
        /// Converts the passed collection to an empty one if it is <c>null</c>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="coll">The passed collection.</param>
        /// <returns>
        /// Either the collection of items of the <paramref name="coll"/> if not <c>null</c> otherwise an empty collection.
        /// </returns>
        public static IList<T> NullAsEmpty<T>(this IList<T> coll)
        {
            // A new zero-length array is returned each time. Through IList it is fixed-size, so
            // Add or Remove throws NotSupportedException.
            return coll ?? new T[0];
        }

        /// <summary>
        /// Converts the passed collection to an empty one if it is <c>null</c>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="coll">The passed collection.</param>
        /// <returns>
        /// Either the collection of items of the <paramref name="coll"/> if not <c>null</c> otherwise an empty collection.
        /// </returns>
        public static IEnumerable<T> NullAsEmpty<T>(this IEnumerable<T> coll)
        {
            return coll ?? new T[0];
        }

        /// <summary>
        /// Returns a single, specific element of a sequence.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source">The sequence.</param>
        /// <param name="predicate">The predicate function.</param>
        /// <returns>The element matching the predicate.</returns>
        /// <exception cref="ApplicationException">An error occurs while evaluating <paramref name="predicate"/>.</exception>
        /// <exception cref="InvalidOperationException"><paramref name="predicate"/> matches more than one elements or nothing.</exception>
        [DebuggerStepThrough]
        public static T SingleItem<T>(this IEnumerable<T> source, Expression<Func<T, bool>> predicate)
        {
            bool found = false;
            T result = default(T);
            // The predicate is taken as an expression so it can be shown in error messages. It is
            // compiled on every call.
            var evaluate = predicate.Compile();
            // Scanning continues after the first match to detect a second one, so a successful
            // call always reads the whole sequence.
            foreach (T item in source)
            {
                bool condition;
                try
                {
                    condition = evaluate(item);
                }
                catch (Exception exception)
                {
                    // Any exception thrown by the predicate is wrapped, with the original kept as
                    // the inner exception.
                    throw new ApplicationException("Operation failed for the predicate" + EvaluatePredicateToString(predicate), exception);
                }
                if (condition)
                {
                    if (found)
                    {
                        // A second match throws at once, and the remaining items are not
                        // evaluated.
                        throw new InvalidOperationException("Sequence contained multiple matching elements the predicate" + EvaluatePredicateToString(predicate));
                    }

                    found = true;
                    result = item;
                }
            }

            // The flag is tested rather than comparing the result with default, so a matching null
            // or 0 is still a valid result.
            if (!found)
            {
                throw new InvalidOperationException("No items matched the predicate" + EvaluatePredicateToString(predicate));
            }

            return result;
        }
        
        /// <summary>
        /// Returns a single, specific element of a sequence, or a default value if no such element exists.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source">The sequence.</param>
        /// <param name="predicate">The predicate function.</param>
        /// <returns>The element matching the predicate or a default value if no such element is found.</returns>
        /// <exception cref="ApplicationException">An error occurs while evaluating <paramref name="predicate"/>.</exception>
        /// <exception cref="InvalidOperationException"><paramref name="predicate"/> matches more than one elements.</exception>
        [DebuggerStepThrough]
        public static T SingleItemOrDefault<T>(this IEnumerable<T> source, Expression<Func<T,bool>> predicate)
        {
            T result = default(T);
            bool found = false;
            var evaluate = predicate.Compile();
            foreach (T item in source)
            {
                bool condition;
                try
                {
                    condition = evaluate(item);
                }
                catch (Exception exception)
                {
                    throw new ApplicationException("Operation failed for the predicate" + EvaluatePredicateToString(predicate), exception);
                }
                if (condition)
                {
                    if (found)
                    {
                        throw new InvalidOperationException("Sequence contained multiple matching elements the predicate" + EvaluatePredicateToString(predicate));
                    }

                    found = true;
                    result = item;
                }
            }
            // When nothing matches, default(T) is returned. A caller cannot tell this apart from a
            // matching element that equals default(T).
            return result;
        }

        /// <summary>
        /// Evaluates a predicate to a string representation.
        /// </summary>
        /// <typeparam name="T">The type.</typeparam>
        /// <param name="predicate">The predicate.</param>
        /// <returns>The string representation of the predicate</returns>
        private static string EvaluatePredicateToString<T>(Expression<Func<T, bool>> predicate)
        {
            // The expression is rewritten before being turned into text, and its ToString is what
            // appears in the message. A null result adds no predicate text.
            var interpolatedPredicate = new ExpressionConstantInterpolationVisitor().Visit(predicate);
            return interpolatedPredicate != null ? " \"" + interpolatedPredicate + "\"" : "";
        }

        /// <summary>
        /// Converts an enumerable collection into a read-only list.
        /// </summary>
        /// <typeparam name="T">The generic type of elements in the given collection.</typeparam>
        /// <param name="coll">The collection.</param>
        /// <returns>The new read-only list.</returns>
        public static ReadOnlyCollection<T> ToReadOnly<T>(this IList<T> coll)
        {
            Guard.ArgumentNotNull(coll, "coll");
            // An existing ReadOnlyCollection is returned as is. Any other list is wrapped, not
            // copied, so later changes to it show through.
            return coll as ReadOnlyCollection<T> ?? new ReadOnlyCollection<T>(coll);
        }

        /// <summary>
        /// Converts an enumerable collection into a read-only list.
        /// </summary>
        /// <typeparam name="T">The generic type of elements in the given collection.</typeparam>
        /// <param name="coll">The collection.</param>
        /// <returns>The new read-only list.</returns>
        public static ReadOnlyCollection<T> ToReadOnly<T>(this IEnumerable<T> coll)
        {
            Guard.ArgumentNotNull(coll, "coll");
            if (coll is ReadOnlyCollection<T>)
            {
                return ((ReadOnlyCollection<T>) coll);
            }
            // Lists are wrapped live, while other sequences are copied into an array. For a lazy
            // query the result is a snapshot taken at this point.
            var v = coll as IList<T> ?? coll.ToArray();
            return new ReadOnlyCollection<T>(v);
        }

        /// <summary>
        /// Converts an enumerable collection to an array.
        /// </summary>
        /// <typeparam name="TSource">The type of element in the source collection.</typeparam>
        /// <typeparam name="TTarget">The type of element in the target array.</typeparam>
        /// <param name="coll">The collection, not <c>null</c>.</param>
        /// <param name="selector">The function that transforms element in the target array, not <c>null</c>.</param>
        /// <returns>The array with the values of the collection passed.</returns>
        public static TTarget[] ToArray<TSource, TTarget>(this IEnumerable<TSource> coll, Func<TSource,TTarget> selector)
        {
            Guard.ArgumentNotNull(coll, "coll");
            Guard.ArgumentNotNull(selector, "selector");
            // The selector runs eagerly, once per element, in source order.
            return coll.Select(selector).ToArray();
        }

        /// <summary>
        /// Creates a new <see cref="HashSet{T}"/>.
        /// </summary>
        /// <typeparam name="T">The generic element type.</typeparam>
        /// <param name="coll">The collection to use for initialization.</param>
        /// <returns>The new <db cref="HashSet{T}"/>.</returns>
        public static HashSet<T> ToHashSet<T>(this IEnumerable<T> coll)
        {
            // The argument is passed through after the null check. Duplicates collapse under the
            // default equality comparer of T.
            return new HashSet<T>(Guard.ArgumentNotNull(coll, "coll"));
        }

        /// <summary>
        /// Returns the first element by defined name in an enumerable using a specific key extractor.
        /// </summary>
        /// <typeparam name="TItem">The generic type of items in the collection.</typeparam>
        /// <typeparam name="TKey">The type of the key.</typeparam>
        /// <param name="coll">An enumerable of elements.</param>
        /// <param name="name">The name.</param>
        /// <param name="nameExtractor">A function to extract the instance's name from an element.</param> 
        /// <returns>The element if found, otherwise an exception is thrown.</returns>
        /// <exception cref="ArgumentException"><paramref name="coll"/> was <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><paramref name="nameExtractor"/> was <c>null</c>.</exception>
        public static TItem First<TItem,TKey>(this IEnumerable<TItem> coll, TKey name, Func<TItem,TKey> nameExtractor)
        {
            Guard.ArgumentNotNull(coll, "coll");
            Guard.ArgumentNotNull(nameExtractor, "extractor");
            // Names match when Compare returns 0. Comparer<TKey>.Default throws ArgumentException
            // at compare time if TKey has no IComparable implementation.
            var cmp = Comparer<TKey>.Default;
            // Taken as an array, so a match that equals default(TItem), such as 0, is still found.
            var elt = coll.Where(x => cmp.Compare(name, nameExtractor(x)) == 0).Take(1).ToArray();
            if (elt.Length == 0)
            {
                throw new ArgumentException(Format.InvariantMaskNulls("No element found with name '{0}'", name));
            }

            return elt[0];
        }

        /// <summary>
        /// Performs an aggregation on the elements in an enumerable in order to create a histogram showing how often
        /// each elements appears.
        /// </summary>
        /// <typeparam name="T">The generic type of elements.</typeparam>
        /// <param name="coll">The collection.</param>
        /// <returns>A dictionary of <em>element values</em> and <em>frequency counts</em>.</returns>
        public static Dictionary<T,int> Histogram<T>(this IEnumerable<T> coll)
        {
            // The dictionary is the seed and is returned unchanged by the result selector. A null
            // element makes the dictionary throw.
            return coll.Aggregate(new Dictionary<T, int>(), (dict, val) =>
            {
                int count;
                // A missing key leaves count at 0, so the first occurrence stores 1. For [a, b, a]
                // the result is {a: 2, b: 1}.
                dict.TryGetValue(val, out count);
                dict[val] = count = count + 1;
                return dict;
            }, dict => dict);
        }

        /// <summary>
        /// Determines whether two sequences are equal by using the default equality comparer to compare elements, and checks if the value of
        /// <paramref name="value"/> is equal to the value of <paramref name="compareList"/>.
        /// </summary>
        /// <typeparam name="TSource">The type of elements.</typeparam>
        /// <param name="value">An <see cref="IEnumerable{TSource}"/> to compare to <paramref name="compareList"/>, may not be <c>null</c>.</param>
        /// <param name="compareList">An <see cref="IEnumerable{TSource}" /> to compare to the first value, may not be <c>null</c>.</param>
        /// <returns><c>true</c> if both values are equal, elsewise <c>false</c>.</returns>
        /// <exception cref="ArgumentException">Either <paramref name="value"/> or <paramref name="compareList"/> are both <c>null</c>.</exception>
        public static bool IsValueEqualTo<TSource>(this IEnumerable<TSource> value, IEnumerable<TSource> compareList)
        {
            Guard.ArgumentNotNull(value, "value");
            Guard.ArgumentNotNull(compareList, "compareList");

            // The same reference compares equal without being enumerated.
            if (ReferenceEquals(value, compareList))
            {
                return true;
            }
            // Count enumerates any sequence that is not a collection, so such sequences are read
            // twice. Different lengths return false early.
            if (value.Count() != compareList.Count())
            {
                return false;
            }
            var defaultCompare = EqualityComparer<TSource>.Default;
            using (var valueEnum = value.GetEnumerator())
            using (var compareEnum = compareList.GetEnumerator())
            {
                // The non-short-circuit & advances both enumerators on every step. Because the
                // counts already match, both end on the same step.
                while (valueEnum.MoveNext() & compareEnum.MoveNext())
                {
                    if (!defaultCompare.Equals(valueEnum.Current, compareEnum.Current))
                    {
                        return false;
                    }
                }
                // Order matters: [1, 2] and [2, 1] are not equal.
                return true;
            } 
        }

        /// <summary>
        /// Gets a hashcode from an enumerable.
        /// </summary>
        /// <typeparam name="T">The generic type of elements.</typeparam>
        /// <param name="enumerable">The enumerable.</param>
        /// <returns>An hash code according the content of the enumerable.</returns>
        public static int GetContentHashCode<T>(this IEnumerable<T> enumerable)
        {
            // Element hashes are combined with XOR, which ignores order and cancels pairs. [1, 2]
            // and [2, 1] hash alike, and [5, 5] gives 397 ^ 5 ^ 5 = 397, the same as an empty
            // sequence. Elements must not be null.
            var hashCode = 397;
            foreach (T val in enumerable)
            {
                hashCode = hashCode ^ val.GetHashCode();
            }
            return hashCode;
        }

        /// <summary>Appends a value to the end of a sequence.</summary>
        /// <returns>A new sequence that ends with <paramref name="value"/>.</returns>
        /// <param name="enumerable">A sequence of values.</param>
        /// <param name="value">The value to append to <paramref name="enumerable"/>.</param>
        /// <typeparam name="T">The type of the elements of <paramref name="enumerable"/>.</typeparam>
        /// <exception cref="ArgumentNullException"><paramref name="enumerable"/> is null.</exception>
        public static IEnumerable<T> Append<T>(this IEnumerable<T> enumerable, T value)
        {
            // In an iterator this check runs only when enumeration starts, so a null sequence
            // fails on the first MoveNext and not at the call.
            Guard.ArgumentNotNull(enumerable, "enumerable");

            foreach (T variable in enumerable)
            {
                yield return variable;
            }

            yield return value;
        }
    }
}
