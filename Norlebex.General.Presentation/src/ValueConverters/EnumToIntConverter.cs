/*
 * Turns an int-backed enum into its numeric value shifted by Offset. It turns such a number back
 * into the enum type the binding asks for by removing the same Offset, so the two directions stay
 * inverse. Null or DependencyProperty.UnsetValue becomes null in both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.General.Presentation.ValueConverters
{
    public sealed class EnumToIntConverter : ValueConverterMarkupExtensionBase, IValueConverter
    {
        public EnumToIntConverter()
            : this( 0 )
        {
        }

        public EnumToIntConverter( int offset )
        {
            Offset = offset;
        }

        /// <summary>
        /// Added in Convert and subtracted in ConvertBack. With Offset 1, a member whose value is 0
        /// shows as 1, and 1 returns as that member.
        /// </summary>
        public int Offset { get; set; }

        #region IValueConverter Members

        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
            if ( value.IsNullOrUnsetValue() )
            {
                return null;
            }

            value.CheckEnum( typeof( int ) );

            return (int)value + Offset;
        }

        public object ConvertBack( object value, Type targetType, object parameter,CultureInfo culture )
        {
            if ( value.IsNullOrUnsetValue() )
            {
                return null;
            }

            value.CheckValue( typeof( int ) );

            var result = (int)value;
            return Enum.ToObject( targetType, result - Offset );
        }

        #endregion
    }
}
