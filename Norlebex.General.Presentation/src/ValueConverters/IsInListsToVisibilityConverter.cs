/*
 * Shows an element when a value is contained in every bound list. The test is delegated to an
 * inner IsInEachListToBoolConverter, whose answer is turned into a Visibility. Conversion back is
 * not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Norlebex.General.Presentation.ValueConverters
{
    /// <summary>
    /// Wraps IsInEachListToBoolConverter and maps true to Visible and false to Collapsed.
    /// </summary>
    public sealed class IsInListsToVisibilityConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        /// <summary>
        /// Created once per instance and owns the Invert state, so the wrapper keeps no setting of
        /// its own.
        /// </summary>
        private readonly IsInEachListToBoolConverter _isInListsToBoolConverter = new IsInEachListToBoolConverter();

        public bool Invert
        {
            get
            {
                return _isInListsToBoolConverter.Invert;
            }
            set
            {
                _isInListsToBoolConverter.Invert = value;
            }
        }

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than two bound values give Collapsed even when Invert is set, since the inner
            // converter then returns a plain false.
            return (bool)_isInListsToBoolConverter.Convert(values, targetType, parameter, culture)
                       ? Visibility.Visible
                       : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
