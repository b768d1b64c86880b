namespace Norlebex.General.Presentation.ValueConverters
{
    using System;
    using System.Globalization;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Norlebex.General.Core;

    /// <summary>
    /// A value converter that performs type assignability check.
    /// It checks if type1 is assignable to type2.
    /// type1 is the type of the value. type2 is specified by the configuration.
    /// </summary>
    [ValueConversion(typeof(object), typeof(bool), ParameterType = typeof(Type))]
    public sealed class TypeAssignabilityConverter : InvertibleValueConverterBase, IValueConverter
    {
        /// <summary>
        /// The type is required; a null argument is rejected here rather than failing on first
        /// conversion.
        /// </summary>
        public TypeAssignabilityConverter(Type typeToAssign)
        {
            this.TypeToAssign = Guard.ArgumentNotNull(typeToAssign, "typeToAssign");
        }

        // type to check the value type's assignability to
        public Type TypeToAssign { get; private set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                // IsInstanceOfType also accepts derived types and implemented interfaces, not only
                // an exact match.
                var result = this.TypeToAssign.IsInstanceOfType(value);
                // XOR with Invert flips the result only when Invert is set.
                return this.Invert ^ result;
            }

            // for null value
            return false;
        }

        // also are no back support
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            throw new NotSupportedException();
        }
    }
}
