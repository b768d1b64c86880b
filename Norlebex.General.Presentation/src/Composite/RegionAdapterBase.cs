/*
 * Supplies the template that turns a UI element into a region, plus a registry that picks the
 * adapter for an element's type. Initialize creates the region, lets subclasses attach behaviors,
 * and then adapts the target, in that order, so behaviors are in place before Adapt runs. The
 * untyped interface entry point checks the target before delegating. RegionAdapterMappings looks
 * up adapters by exact type first and then walks up the base types.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Norlebex.General.Presentation.Composite
{
    /// <summary>
    /// Adapt that implements <see cref="IRegionAdapter"/> exposing a <see cref="DependencyObject"/>.
    /// </summary>
    /// <typeparam name="T">The type of object to adapt. This object must derive from <see cref="DependencyObject"/>.</typeparam>
    public abstract class RegionAdapterBase<T> : IRegionAdapter where T : class
    {
        protected abstract void Adapt(IRegion region, T regionTarget);

        protected abstract IRegion CreateRegion();

        public IRegion Initialize(T regionTarget)
        {
            var region = CreateRegion();
            AttachBehaviors(region, regionTarget);
            Adapt(region, regionTarget);
            return region;
        }

        protected virtual void AttachBehaviors(IRegion region, T regionTarget)
        {
        }

        #region IRegionAdapter members

        /// <summary>
        /// Throws ArgumentNullException for null and InvalidOperationException when the target is
        /// not a T. As a result, the typed Initialize never receives a null or wrongly typed
        /// target.
        /// </summary>
        IRegion IRegionAdapter.Initialize(object regionTarget)
        {
            if (regionTarget == null) throw new ArgumentNullException(nameof(regionTarget));

            var view = regionTarget as T;
            if (view == null)
            {
                throw new InvalidOperationException("Invalid Type");
            }

            return Initialize(view);
        }

        #endregion
    }

    /// <summary>
    /// Class for holding the child to associated RegionManager mappings.
    /// </summary>
    public class RegionAdapterMappings
    {
        private readonly System.Collections.Generic.Dictionary<System.Type, IRegionAdapter> _mappings = new System.Collections.Generic.Dictionary<System.Type, IRegionAdapter>();

        public void RegisterMapping(System.Type controlType, IRegionAdapter adapter)
        {
            if (controlType == null)
            {
                throw new ArgumentNullException(nameof(controlType));
            }
            if (adapter == null)
            {
                throw new ArgumentNullException(nameof(adapter));
            }
            // Each control type can be registered only once; a second registration throws instead
            // of replacing the first.
            if (_mappings.ContainsKey(controlType))
            {
                throw new InvalidOperationException("Mapping for control type " + controlType.Name + "already exists");
            }
            _mappings.Add(controlType, adapter);
        }

        /// <summary>
        /// Walks from the given type up through its base types and returns the nearest registered
        /// adapter. For example, with only ItemsControl mapped, a ListBox resolves through Selector
        /// to the ItemsControl adapter. Throws KeyNotFoundException when no type in the chain
        /// matches, which includes a null type.
        /// </summary>
        public IRegionAdapter GetMapping(System.Type controlType)
        {
            var type = controlType;
            while (type != null)
            {
                if (_mappings.ContainsKey(type))
                {
                    return _mappings[type];
                }
                type = type.BaseType;
            }
            throw new System.Collections.Generic.KeyNotFoundException(nameof(controlType));
        }
    }
}
