/*
 * Shows an element when its bound value, or any of several bound values, is present, and hides it
 * otherwise. Both forms follow the same rule. TreatUnsetValueAsNull decides whether
 * DependencyProperty.UnsetValue counts as missing, Invert flips the outcome, and UseHidden picks
 * Hidden over Collapsed for the hidden case. Neither form converts back.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.General.Presentation.ValueConverters
{
    public class NullToVisibilityConverter : InvertibleValueConverterBase, IValueConverter, IMultiValueConverter
    {
        public NullToVisibilityConverter()
        {
        }

        public NullToVisibilityConverter(bool useHidden)
        {
            UseHidden = useHidden;
        }

        /// <summary>
        /// Lets XAML writers map this property to the useHidden constructor argument.
        /// </summary>
        [ConstructorArgument("useHidden")]
        public bool UseHidden { get; set; }

        /// <summary>
        /// Off by default, so an unset value normally counts as present and makes the element
        /// visible.
        /// </summary>
        public bool TreatUnsetValueAsNull { get; set; }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            targetType.CheckIsType(typeof(Visibility), typeof(object));

            bool treatAsNull = value == null;
            if (TreatUnsetValueAsNull)
            {
                treatAsNull |= (value == DependencyProperty.UnsetValue);
            }

            var result = !treatAsNull;
            if (Invert)
            {
                result = !result;
            }

            return result ? Visibility.Visible : UseHidden ? Visibility.Hidden : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            targetType.CheckIsType(typeof(Visibility), typeof(object));

            // Starts as missing, so a null or empty array gives the hidden state, or Visible when
            // inverted.
            bool treatAsNull = true;
            if (values != null)
            {
                // The first present value ends the scan. With the flag on, [null, UnsetValue, 5]
                // shows, while [null, UnsetValue] hides.
                foreach (var value in values)
                {
                    if (TreatUnsetValueAsNull)
                    {
                        if (value != null && value != DependencyProperty.UnsetValue)
                        {
                            treatAsNull = false;
                            break;
                        }

                        continue;
                    }

                    if (value != null)
                    {
                        treatAsNull = false;
                        break;
                    }

                }
            }
            

            var result = !treatAsNull;
            if (Invert)
            {
                result = !result;
            }

            return result ? Visibility.Visible : UseHidden ? Visibility.Hidden : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
