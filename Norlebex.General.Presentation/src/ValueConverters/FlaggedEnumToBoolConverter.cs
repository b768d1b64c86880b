/*
 * Reports whether a bound flags enum has every bit of EnumValueToCompareTo set, and on the way
 * back toggles those bits in the value last seen by Convert. The two directions share the
 * _targetValue field, so ConvertBack depends on Convert having run first on the same instance.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;


namespace Norlebex.General.Presentation.ValueConverters
{
    public sealed class FlaggedEnumToBoolConverter : InvertibleValueConverterBase, IValueConverter
    {
        private uint _targetValue;

        public FlaggedEnumToBoolConverter()
        {
        }

        public FlaggedEnumToBoolConverter(uint enumValueToCompareTo)
        {
            EnumValueToCompareTo = enumValueToCompareTo;
        }

        public uint EnumValueToCompareTo { get; private set; }

        #region IValueConverter Members

        public object Convert
        (
            object value, 
            Type targetType, 
          object parameter, 
          CultureInfo culture
        )
        {
            var result = false;

            if ( value is Enum )
            {
                // Converted rather than unboxed, so enums backed by int, the default, work as well
                // as those backed by uint.
                _targetValue = unchecked((uint)System.Convert.ToInt64(value));

                // A negative int member becomes its two's-complement pattern, so -1 has every flag
                // set. A flag of 0 always counts as present.
                result = HasFlag( _targetValue, EnumValueToCompareTo );
            }

            return result ^ Invert;
        }

        public object ConvertBack
        (
            object value, 
            Type targetType, 
          object parameter, 
          CultureInfo culture
        )
        {
            // The incoming bool is not read. With a last value of 5 and flag 4 the result is 1,
            // and calling again without a Convert in between gives 5.
            _targetValue = AddOrRemoveFlagFromEnum( _targetValue, EnumValueToCompareTo );
            return Enum.ToObject( targetType, _targetValue );
        }

        #endregion

        private static bool HasFlag( uint enumValue, uint flag )
        {
            return ( enumValue & flag ) == flag;
        }

        private static uint AddOrRemoveFlagFromEnum( uint enumValue, uint flag )
        {
            return ( enumValue ^ flag );
        }
    }
}
