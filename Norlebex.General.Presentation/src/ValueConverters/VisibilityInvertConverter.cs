/*
 * Swaps visible and not visible, using the same mapping in both directions. Visible becomes
 * Collapsed, or Hidden when UseHidden is set, and Hidden or Collapsed become Visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Norlebex.General.Presentation.ValueConverters
{
    public sealed class VisibilityInvertConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        public bool UseHidden { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertVisibility((Visibility)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertVisibility((Visibility)value);
        }

        private object ConvertVisibility(Visibility visibility)
        {
            // Hidden does not survive a round trip without UseHidden: Hidden turns Visible, which
            // turns back into Collapsed.
            return visibility == Visibility.Visible
              ? (UseHidden ? Visibility.Hidden : Visibility.Collapsed)
              : Visibility.Visible;
        }
    }

}
