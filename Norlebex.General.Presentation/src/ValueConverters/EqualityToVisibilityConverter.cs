/*
 * Shows an element when the bound value equals a fixed object and hides it otherwise. Invert swaps
 * the two cases, and UseHidden picks Hidden instead of Collapsed for the hidden one. Conversion
 * back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;


namespace Norlebex.General.Presentation.ValueConverters
{
    public sealed class EqualityToVisibilityConverter : InvertibleValueConverterBase, IValueConverter
    {
        public EqualityToVisibilityConverter(object objectToCompareTo)
        {
            ObjectToCompareTo = objectToCompareTo;
        }

        public bool UseHidden { get; set; }

        public object ObjectToCompareTo { get; private set; }



        public object Convert
        (
            object value, 
            Type targetType,
         object parameter, 
         CultureInfo culture
        )
        {
            // Object.Equals is type-sensitive: a bound long 5 does not match a compared int 5.
            return Object.Equals(value, ObjectToCompareTo) ^ Invert
              ? Visibility.Visible
              : UseHidden ? Visibility.Hidden : Visibility.Collapsed;
        }

        public object ConvertBack
        (
            object value, 
            Type targetType,
          object parameter, 
          CultureInfo culture
        )
        {
            throw new NotSupportedException();
        }
    }



}
