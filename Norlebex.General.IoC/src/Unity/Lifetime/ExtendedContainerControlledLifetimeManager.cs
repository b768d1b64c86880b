using System;

using Unity.Lifetime;

using Norlebex.General.IoC.Validation;

namespace Norlebex.General.IoC.Unity.Lifetime
{
    /// <summary>
    /// ContainerControlledLifetimeManager with extended functionality.
    /// Whenever a new instance is returned to container, this class executes a delegate. Just before the object is returned, so it can be modified.
    /// </summary>
    public class ExtendedContainerControlledLifetimeManager<TObject> : ContainerControlledLifetimeManager
    {
        private readonly Action<TObject> _objectCreatedCallback;

        public ExtendedContainerControlledLifetimeManager(Action<TObject> objectCreatedCallback)
        {
            // A null callback is rejected here so the setter never has to check.
            _objectCreatedCallback = objectCreatedCallback.ArgumentNotNull(nameof(_objectCreatedCallback));
        }

        /// <summary>
        /// The callback runs only after the base stores the value, so it sees the instance already
        /// held by the container.
        /// </summary>
        protected override void SynchronizedSetValue(object newValue, ILifetimeContainer container = null)
        {
            base.SynchronizedSetValue(newValue, container);
            // The cast throws InvalidCastException if the stored value is not a TObject.
            _objectCreatedCallback((TObject) newValue);
        }
    }
}
