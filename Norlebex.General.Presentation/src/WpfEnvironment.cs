/*
 * Computes two environment flags once, in the static constructor, and exposes them as read-only
 * properties.
 */
using Norlebex.General.Core;

using System.ComponentModel;
using System.Windows;

namespace Norlebex.General.Presentation
{
    public static class WpfEnvironment
    {
        static WpfEnvironment()
        {
            IsHardwareTransparencySupported = EnvironmentHelper.IsVistaOrHigher;

            // Reads the property's default metadata value for DependencyObject, so no element
            // instance is needed.
            InDesignMode = (bool)DependencyPropertyDescriptor.FromProperty(
                DesignerProperties.IsInDesignModeProperty,
                typeof(DependencyObject)).Metadata.DefaultValue;
        }

        public static bool IsHardwareTransparencySupported { get; private set; }

        public static bool InDesignMode { get; private set; }
    }
}
