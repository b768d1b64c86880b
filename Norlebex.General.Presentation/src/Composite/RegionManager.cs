/*
 * Each manager keeps its regions in its own dictionary, which the attached-property callback
 * fills. Child managers reuse the adapter mappings but start with no regions. A region is created
 * once per name: the adapter for the control's runtime type builds it, and it is linked back to
 * the manager before being stored.
 */
using System.Collections.Generic;
using System.Windows;

namespace Norlebex.General.Presentation.Composite
{
    /// <summary>
    /// Holds the regions by name. A control becomes a region when it has both a RegionName and
    /// this manager as its RegionManager (attached properties); the adapter mapped to the
    /// control's type makes the region.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        /// <summary>
        /// Both attached properties share OnRegionPropertyChanged, so the pair may be set in either
        /// order. With the null defaults, nothing happens until both are set.
        /// </summary>
        public static readonly DependencyProperty RegionManagerProperty =
            DependencyProperty.RegisterAttached("RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null, OnRegionPropertyChanged));

        public static readonly DependencyProperty RegionNameProperty =
            DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionPropertyChanged));

        private readonly RegionAdapterMappings _regionAdapterMappings;

        public RegionManager(RegionAdapterMappings regionAdapterMappings)
        {
            _regionAdapterMappings = regionAdapterMappings;
        }

        public IRegionCollection Regions { get; } = new RegionCollection();

        public IRegionManager CreateRegionManager()
        {
            return new RegionManager(_regionAdapterMappings);
        }

        public static IRegionManager GetRegionManager(DependencyObject target)
        {
            return (IRegionManager)target.GetValue(RegionManagerProperty);
        }

        public static void SetRegionManager(DependencyObject target, IRegionManager value)
        {
            target.SetValue(RegionManagerProperty, value);
        }

        public static string GetRegionName(DependencyObject target)
        {
            return (string)target.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject target, string value)
        {
            target.SetValue(RegionNameProperty, value);
        }

        private static void OnRegionPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var regionName = GetRegionName(target);
            // Only a concrete RegionManager qualifies, not any other IRegionManager. A name
            // already registered is skipped, so a second control with that name gets no region and
            // no error. Renaming a control registers a new region, and the old one stays.
            if (regionName != null && GetRegionManager(target) is RegionManager regionManager && !regionManager.Regions.ContainsRegionWithName(regionName))
            {
                var region = regionManager._regionAdapterMappings.GetMapping(target.GetType()).Initialize(target);
                region.RegionManager = regionManager;
                regionManager.Regions.Add(regionName, region);
            }
        }

        private class RegionCollection : IRegionCollection
        {
            private readonly Dictionary<string, IRegion> _regions = new Dictionary<string, IRegion>();

            public IRegion this[string regionName]
            {
                get
                {
                    if (!_regions.TryGetValue(regionName, out var region))
                    {
                        // An unknown name throws KeyNotFoundException naming the region, and names
                        // compare case-sensitively.
                        throw new KeyNotFoundException("There is no region named " + regionName);
                    }
                    return region;
                }
            }

            public void Add(string regionName, IRegion region)
            {
                // Dictionary.Add throws ArgumentException on a duplicate name, which
                // OnRegionPropertyChanged avoids by checking first.
                _regions.Add(regionName, region);
            }

            public bool ContainsRegionWithName(string regionName)
            {
                return _regions.ContainsKey(regionName);
            }
        }
    }
}
