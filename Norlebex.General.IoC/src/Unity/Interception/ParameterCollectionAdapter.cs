/*
 * Presents Unity's parameter collection as the container-neutral IParameterCollection by
 * forwarding every member to the wrapped collection, with nothing copied or cached. Reads and
 * writes therefore act on the live arguments of the intercepted call. Both indexers are
 * implemented explicitly, so code holding the adapter by its class type cannot index it and must
 * go through IList or IParameterCollection.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;

using Norlebex.General.IoC.Interception;

using UnityPipeline = Unity.Interception.PolicyInjection.Pipeline;

namespace Norlebex.General.IoC.Unity.Interception
{
    /// <inheritdoc />
    [DebuggerStepThrough]
    internal class ParameterCollectionAdapter : IParameterCollection
    {
        private readonly UnityPipeline.IParameterCollection _originalParameterCollection;

        public ParameterCollectionAdapter(UnityPipeline.IParameterCollection originalParameterCollection)
        {
            _originalParameterCollection = originalParameterCollection;
        }

        public IEnumerator GetEnumerator()
        {
            return _originalParameterCollection.GetEnumerator();
        }

        public void CopyTo(Array array, int index)
        {
            _originalParameterCollection.CopyTo(array, index);
        }

        public int Count => _originalParameterCollection.Count;

        public object SyncRoot => _originalParameterCollection.SyncRoot;

        public bool IsSynchronized => _originalParameterCollection.IsSynchronized;

        /// <summary>
        /// Add, Clear, Insert and the Remove methods are passed through unchanged. Whether they
        /// succeed depends on the wrapped collection, whose IsReadOnly and IsFixedSize are reported
        /// below.
        /// </summary>
        public int Add(object value)
        {
            return _originalParameterCollection.Add(value);
        }

        public bool Contains(object value)
        {
            return _originalParameterCollection.Contains(value);
        }

        public void Clear()
        {
            _originalParameterCollection.Clear();
        }

        public int IndexOf(object value)
        {
            return _originalParameterCollection.IndexOf(value);
        }

        public void Insert(int index, object value)
        {
            _originalParameterCollection.Insert(index, value);
        }

        public void Remove(object value)
        {
            _originalParameterCollection.Remove(value);
        }

        public void RemoveAt(int index)
        {
            _originalParameterCollection.RemoveAt(index);
        }

        /// <summary>
        /// Positional access, reachable only through an IList reference, reads and writes the
        /// argument at that position.
        /// </summary>
        object IList.this[int index]
        {
            get { return ((IList)_originalParameterCollection)[index]; }
            set { ((IList)_originalParameterCollection)[index] = value; }
        }

        public bool IsReadOnly => _originalParameterCollection.IsReadOnly;

        public bool IsFixedSize => _originalParameterCollection.IsFixedSize;

        /// <summary>
        /// Both lookups return the reflection metadata for a parameter, not its current value; the
        /// value comes from the indexers.
        /// </summary>
        public ParameterInfo GetParameterInfo(int index)
        {
            return _originalParameterCollection.GetParameterInfo(index);
        }

        public ParameterInfo GetParameterInfo(string parameterName)
        {
            return _originalParameterCollection.GetParameterInfo(parameterName);
        }

        /// <summary>
        /// Access by parameter name, reachable only through an IParameterCollection reference.
        /// </summary>
        object IParameterCollection.this[string parameterName]
        {
            get { return _originalParameterCollection[parameterName]; }
            set { _originalParameterCollection[parameterName] = value; }
        }
    }
}
