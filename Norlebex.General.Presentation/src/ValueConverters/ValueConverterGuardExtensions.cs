/*
 * Supplies the argument checks the converters run at the start of Convert. These are count and
 * type checks over the bound value array, type checks on the target type, and the null-or-unset
 * test they share. Most checks let null and DependencyProperty.UnsetValue through without
 * complaint and throw ArgumentException for other mismatches, so callers decide what a missing
 * value means.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace Norlebex.General.Presentation.ValueConverters
{
    public static class ValueConverterGuardExtensions
    {
        /// <summary>
        /// A null or unset array passes. Exact demands the count and AtLeast a minimum; any other
        /// mode checks nothing.
        /// </summary>
        public static void CheckCount(this object[] parameters, int count, ParamCountEnum type)
        {
            if (parameters.IsNullOrUnsetValue())
            {
                return;
            }

            if (type == ParamCountEnum.Exact && parameters.Length != count)
            {
                ThrowWrongCountException(parameters.Length, count);
            }

            if (type == ParamCountEnum.AtLeast && parameters.Length < count)
            {
                ThrowWrongCountException(parameters.Length, count);
            }
        }

        /// <summary>
        /// Pairs each type with the entry at the same position. Entries beyond the listed types go
        /// unchecked, and fewer entries than types makes the indexing throw
        /// IndexOutOfRangeException.
        /// </summary>
        public static void CheckTypes(this object[] parameters, params Type[] typeDefinitions)
        {
            if (parameters.IsNullOrUnsetValue())
            {
                return;
            }

            for (int i = 0; i < typeDefinitions.Length; i++)
            {
                parameters[i].CheckValue(typeDefinitions[i]);
            }
        }

        /// <summary>
        /// Any null or unset entry skips the whole check, so the array passes.
        /// </summary>
        public static void CheckAllOfType(this object[] parameters, Type type)
        {
            if (parameters.HasNullOrUnsetValue())
            {
                return;
            }

            if (!parameters.All(type.IsInstanceOfType))
            {
                throw new ArgumentException("Not supported type used in ValueConverter");
            }
        }

        public static bool AreAllAssignableFrom(this object[] parameters, Type type)
        {
            if (parameters.HasNullOrUnsetValue()) return false;

            return parameters.All(type.IsInstanceOfType);
        }

        /// <summary>
        /// An empty array gives false.
        /// </summary>
        public static bool HasNullOrUnsetValue(this object[] parameters)
        {
            if (parameters.IsNullOrUnsetValue()) return true;

            return parameters.Any(parameter => parameter.IsNullOrUnsetValue());
        }

        /// <summary>
        /// Passes when the type is, derives from or implements one of the listed types. With Enum
        /// listed, any enum type passes.
        /// </summary>
        public static void CheckIsType(this Type type, params Type[] possibleTypes)
        {
            if (!possibleTypes.Any(t => t.IsAssignableFrom(type)))
            {
                throw new ArgumentException("Not supported type in CheckIsType");
            }
        }

        /// <summary>
        /// Runs the opposite direction: the type must be able to hold one of the listed types. So
        /// object passes for int, while int fails for object.
        /// </summary>
        public static void CheckIsAssignable(this Type type, params Type[] possibleTypes)
        {
            if (possibleTypes.All(t => !type.IsAssignableFrom(t)))
            {
                throw new ArgumentException("Not supported Target-Type");
            }
        }

        /// <summary>
        /// The value must not be null, since its runtime type is read. The underlying-type check is
        /// exact for value types like int, so a long-backed enum fails an int request.
        /// </summary>
        public static void CheckEnum(this object value, Type underlyingType)
        {
            if (!value.GetType().IsEnum)
            {
                throw new ArgumentException("Try to convert a non Enum in an Enum-Converter");
            }

            Enum.GetUnderlyingType(value.GetType()).CheckIsType(underlyingType);
        }

        public static void CheckValue(this object parameter, Type type)
        {
            if (parameter.IsNullOrUnsetValue())
            {
                return;
            }

            if (!type.IsInstanceOfType(parameter))
            {
                throw new ArgumentException("Got a wrong Type in a ValueConverter");
            }
        }

        public static bool IsNullOrUnsetValue(this object parameter)
        {
            return (parameter == null || parameter == DependencyProperty.UnsetValue);
        }

        private static void ThrowWrongCountException(int actualCount, int expectedCount)
        {
            throw new ArgumentException(
                string.Format(
                    CultureInfo.InvariantCulture, 
                    "Parameter-Count for MultiValueConverter is wrong, expected \"{0}\", got \"{1}\"",
                    expectedCount,
                    actualCount
                )
              );
        }
    }
}
