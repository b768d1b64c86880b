#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace Norlebex.General.Core.Collections
{
    /// <summary>
    /// A generic variant for a specific non-generic enumerator.
    /// </summary>
    /// <typeparam name="T">The return type of the <see cref="Current"/> element.</typeparam>
    public sealed class GenericEnumerator<T> : IEnumerator<T>
    {
        /// <summary>
        /// Stores the non-generic enumerator.
        /// </summary>
        private readonly IEnumerator _enumerator;

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericEnumerator{T}"/> class.
        /// </summary>
        public GenericEnumerator(IEnumerator enumerator)
        {
            // The wrapped enumerator is not null-checked, so a null one fails on the first
            // MoveNext.
            _enumerator = enumerator;
        }

        #region IEnumerator<T> Members

        /// <summary>
        /// Speaks for itself, nothing really done here.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Defines the invocation of <see cref="IEnumerator.MoveNext"/>.
        /// </summary>
        public bool MoveNext()
        {
            return _enumerator.MoveNext();
        }

        /// <summary>
        /// Defines the invocation of <see cref="IEnumerator.Reset"/>.
        /// </summary>
        public void Reset()
        {
            _enumerator.Reset();
        }

        /// <summary>
        /// Gets the generic, typed current element.
        /// </summary>
        /// <value> The current element in the collection.</value>
        public T Current
        {
            // The cast throws InvalidCastException for elements that are not T. A null element
            // with a non-nullable value type T throws NullReferenceException.
            get { return (T) _enumerator.Current; }
        }

        /// <summary>
        /// Gets the current object (implicitly the elements from the enumerator). Needed to reach the <see cref="IEnumerator.Current"/> property.
        /// </summary>
        /// <value>
        /// The current element in the collection.
        /// </value>
        /// <exception cref="InvalidOperationException">
        /// The enumerator is positioned before the first element of the collection or after the last element.
        /// </exception>
        object IEnumerator.Current
        {
            // This goes through the typed cast, so it throws the same exceptions, and value types
            // are boxed again.
            get { return Current; }
        }

        #endregion
    }
}
