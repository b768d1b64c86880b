/*
 * Reports whether a bound value equals a fixed object. On the way back it writes that object to
 * the source only when the control reports true, and DefaultValue otherwise. Invert flips both
 * directions.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;


namespace Norlebex.General.Presentation.ValueConverters
{
    [ValueConversion(typeof(Object), typeof(Boolean))]
    public sealed class EqualityToBoolConverter : InvertibleValueConverterBase, IValueConverter
    {
        public EqualityToBoolConverter(object objectToCompareTo)
        {
            ObjectToCompareTo = objectToCompareTo;
        }

        /// <summary>
        /// Binding.DoNothing by default, so a false coming back, such as a radio button being
        /// cleared, leaves the source unchanged.
        /// </summary>
        private object _defaultValue = Binding.DoNothing;

        public object DefaultValue
        {
            get { return this._defaultValue; }
            set { this._defaultValue = value; }
        }

        public object ObjectToCompareTo { get; private set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Object.Equals(value, ObjectToCompareTo) ^ Invert;
        }

        public object ConvertBack
        (
            object value, Type targetType,
            object parameter, CultureInfo culture
        )
        {
            // A value that is not a bool yields false before Invert is applied, so it selects
            // DefaultValue whatever Invert is.
            bool resultCompare = ((value is bool) && ((bool)value) ^ Invert);
            return resultCompare ? ObjectToCompareTo : DefaultValue;
        }
    }

}
