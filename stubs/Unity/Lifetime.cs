// Stand-in (not product code): lifetime managers of the Unity container stand-in; see Container.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Unity.Lifetime
{
    public interface ILifetimeContainer
    {
        void Add(object item);
    }

    /// <summary>
    /// Holds what a container disposes: the lifetime managers whose objects it controls.
    /// </summary>
    internal class LifetimeContainer : ILifetimeContainer, IDisposable
    {
        private readonly List<object> _items = new List<object>();

        public void Add(object item)
        {
            _items.Add(item);
        }

        /// <summary>
        /// Disposes each object once, the latest first.
        /// </summary>
        public void Dispose()
        {
            var disposed = new HashSet<object>(ReferenceEqualityComparer.Instance);
            foreach (var item in Enumerable.Reverse(_items).Select(i => (i as LifetimeManager)?.GetValue() ?? i).OfType<IDisposable>())
            {
                if (disposed.Add(item))
                {
                    item.Dispose();
                }
            }
            _items.Clear();
        }

        private class ReferenceEqualityComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();

            public new bool Equals(object x, object y) => ReferenceEquals(x, y);

            public int GetHashCode(object obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
        }
    }

    public abstract class LifetimeManager
    {
        public virtual Type LifetimeType => GetType();

        public abstract object GetValue(ILifetimeContainer container = null);

        public abstract void SetValue(object newValue, ILifetimeContainer container = null);
    }

    /// <summary>
    /// A new object on every resolve.
    /// </summary>
    public class TransientLifetimeManager : LifetimeManager
    {
        public override object GetValue(ILifetimeContainer container = null) => null;

        public override void SetValue(object newValue, ILifetimeContainer container = null)
        {
        }
    }

    /// <summary>
    /// One object, disposed with the container that holds it.
    /// </summary>
    public class ContainerControlledLifetimeManager : LifetimeManager
    {
        private object _value;

        public override object GetValue(ILifetimeContainer container = null) => _value;

        public override void SetValue(object newValue, ILifetimeContainer container = null)
        {
            SynchronizedSetValue(newValue, container);
        }

        protected virtual void SynchronizedSetValue(object newValue, ILifetimeContainer container = null)
        {
            _value = newValue;
            container?.Add(this);
        }
    }

    public class SingletonLifetimeManager : ContainerControlledLifetimeManager
    {
    }

    /// <summary>
    /// One object that someone else owns: held weakly and never disposed.
    /// </summary>
    public class ExternallyControlledLifetimeManager : LifetimeManager
    {
        private WeakReference _value = new WeakReference(null);

        public override object GetValue(ILifetimeContainer container = null) => _value.Target;

        public override void SetValue(object newValue, ILifetimeContainer container = null)
        {
            _value = new WeakReference(newValue);
        }
    }
}
