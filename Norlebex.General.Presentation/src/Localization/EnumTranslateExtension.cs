using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.General.Presentation.Localization
{
    /// <summary>
    /// Markup extension implementation of translator (Class) used in XAML (with binding for interface and an enum value).
    /// </summary>
    [ContentProperty("EnumBinding")]
    public sealed class EnumTranslateExtension : MultiBinding, IMultiValueConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EnumTranslateExtension"/> class.
        /// </summary>
        public EnumTranslateExtension(Binding enumBinding)
        {
            // The base members are used because the hiding Mode and Converter setters throw.
            base.Converter = this;
            base.Mode = BindingMode.OneWay;

            // The context must be at index 0. The enum binding, when given, goes to index 1.
            Bindings.Add(TranslationContextBinding.DefaultTranslationContext);

            // Assigned through the property so that a second assignment from XAML is detected. A
            // null value adds nothing.
            EnumBinding = enumBinding;

            // Normal is the default unless XAML sets TranslationType.
            TranslationType = EnumTranslationType.Normal;
        }

        public EnumTranslateExtension()
            : this(null)
        {
        }

        #region Invalid properties/setters

        /// <summary>
        /// Forbidden property/setter hider for XAML usage : <see cref="TranslationContextBinding.ThrowInvalidPropertySetter"/>
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Mode should not be set</exception>
        public new BindingMode Mode
        {
            get { return base.Mode; }
            set { TranslationContextBinding.ThrowInvalidPropertySetter("Mode"); }
        }

        /// <summary>
        /// Forbidden property/setter hider for XAML usage : <see cref="TranslationContextBinding.ThrowInvalidPropertySetter"/>
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Converter should not be set</exception>
        public new IMultiValueConverter Converter
        {
            get { return base.Converter; }
            set { TranslationContextBinding.ThrowInvalidPropertySetter("Converter"); }
        }

        #endregion

        #region Implementation of IMultiValueConverter

        /// <summary>
        /// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding"/> produces. The value <see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the source binding has no value to provide for conversion.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <exception cref="ArgumentException">The enum binding is not set</exception>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the context binding is present when no enum binding was given through the
            // constructor or the property.
            if (values.Length != 2)
            {
                throw new ArgumentException("The enum binding is not set");
            }

            var context = values[0] as ITranslationContext;
            var enumValue = values[1];

            // A missing value or context gives UnsetValue without calling the translator. A
            // context that is still UnsetValue turns into null through the "as" cast.
            if (enumValue == DependencyProperty.UnsetValue || enumValue == null || context == null)
            {
                return DependencyProperty.UnsetValue;
            }

            return context.TranslateEnum(enumValue, TranslationType, AlternativeMeaning);
        }

        /// <summary>
        /// This method is not supported, due to a (XAML-related) lack in .NET framework. Instead, use the standard <see cref="Binding"/>.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <exception cref="NotSupportedException">
        /// Always throws NotSupportedException
        /// </exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
        
        #region Single properties including enum binding and additional parameters of the attached property

        /// <summary>
        /// Gets or sets the enumeration binding, used to get the enumeration value for translation.
        /// </summary>
        [ConstructorArgument("enumBinding")]
        public Binding EnumBinding
        {
            // Returns null while only the context binding is present.
            get { return Bindings.Count <= 1 ? null : (Binding)Bindings[1]; }
            set
            {
                // Rejects a second enum binding. The parameterless constructor adds none, so
                // setting the property once after it is allowed.
                if (Bindings.Count > 1)
                {
                    throw new ArgumentException("The enum binding can only be specified once (either as constructor argument or as property)");
                }
                // Null is ignored. Without an enum binding, Convert throws ArgumentException.
                if (value != null)
                {
                    Bindings.Add(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the translation to use for enumeration translation.
        /// </summary>
        public EnumTranslationType TranslationType { get; set; }

        /// <summary>
        /// Gets or sets an optional additonal text that disambiguates multiple meanings of an enum value.
        /// </summary>
        public string AlternativeMeaning { get; set; }

        #endregion
    }
}
