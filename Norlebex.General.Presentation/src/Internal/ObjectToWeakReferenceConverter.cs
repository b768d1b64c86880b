using System;
using System.Globalization;
using System.Windows.Data;

namespace Norlebex.General.Presentation.Internal
{
    /// <summary>
    /// Wraps a bound value in a weak reference, so the binding target does not keep it alive.
    /// </summary>
    public class ObjectToWeakReferenceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : new WeakReference(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as WeakReference)?.Target;
        }
    }
}
