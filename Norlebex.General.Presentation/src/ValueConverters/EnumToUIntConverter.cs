/*
 * Maps a uint-backed enum to its uint value and a uint back to a member of the requested enum
 * type, with no offset. Null or DependencyProperty.UnsetValue passes through as null in either
 * direction.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Norlebex.General.Presentation.ValueConverters
{
    public sealed class EnumToUIntConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        #region IValueConverter Members

        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            if ( value.IsNullOrUnsetValue() )
            {
                return null;
            }

            value.CheckEnum( typeof( uint ) );

            return (uint)value;
        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // The target type is checked before the null test, so a non-enum target throws even
            // when the incoming value is null.
            targetType.CheckIsType( typeof( Enum ) );

            if ( value.IsNullOrUnsetValue() )
            {
                return null;
            }

            value.CheckValue( typeof( uint ) );

            return Enum.ToObject( targetType, value );
        }

        #endregion
    }
}
