using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.General.Presentation.Localization
{
    /// <summary>
    /// Statically translates an enum value (the Content of a XAML element) using an attached TranslationContext found in hierarchy.
    /// </summary>
    /// <example>
    /// <![CDATA[
    /// <DataTemplate DataType="Translate:TimeSpanViewModel">
    ///     <Label Content="{l:StaticEnumTranslate DayDurationFormatter.Separator, TranslationType=Key}" />
    /// </DataType>
    /// ]]>
    /// </example>
    [ContentProperty("EnumValue")]
    public sealed class StaticEnumTranslateExtension : TranslationContextBinding, IValueConverter
    {
        /// <summary>
        /// Constructor for creating evaluation of Content using TranslationContext.
        /// </summary>
        public StaticEnumTranslateExtension(object enumValue)
        {
            // EnumValue may stay null here, because XAML can still set it as a property after
            // construction. The check is made in Convert.
            EnumValue = enumValue;
            // Set through base because the hiding Converter setter throws.
            base.Converter = this;
        }

        /// <summary>
        /// Constructor for creating evaluation of Content using TranslationContext.
        /// </summary>
        public StaticEnumTranslateExtension()
            : this(null)
        {
        }

        /// <summary>
        /// Gets or sets the enum value.
        /// </summary>
        [ConstructorArgument("enumValue")]
        public object EnumValue { get; set; }

        /// <summary>
        /// Gets or sets the type of the translation.
        /// </summary>
        /// <value>
        /// The type of the translation.
        /// </value>
        public EnumTranslationType TranslationType { get; set; }

        /// <summary>
        /// Gets or sets an optional additonal text that disambiguates multiple meanings of an enum value. 
        /// </summary>
        public string AlternativeMeaning { get; set; }

        #region Invalid properties/setters

        /// <summary>
        /// Forbidden property/setter hider for XAML usage : <see cref="ThrowInvalidPropertySetter"/>
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Converter should not be set</exception>
        public new IValueConverter Converter
        {
            get { return base.Converter; }
            set { ThrowInvalidPropertySetter("Converter"); }
        }

        #endregion

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <exception cref="System.ArgumentException">No enum value given. This extension only works with a valid enum value.</exception>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Checked at conversion rather than in the constructor, since the property may be
            // assigned after construction.
            if (EnumValue == null)
            {
                throw new ArgumentException("No enum value given. This extension only works with a valid enum value.");
            }

            // The bound value is the element's inherited TranslationContext. Anything else,
            // including null, counts as no context.
            var context = value as ITranslationContext;

            if (context == null)
            {
                // UnsetValue until a context is available, so the target shows its fallback value
                // or default instead of an empty string.
                return DependencyProperty.UnsetValue;
            }

            // Runs again whenever the element's context is replaced, so a language change
            // re-translates the fixed enum value.
            return context.TranslateEnum(EnumValue, TranslationType, AlternativeMeaning);
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <exception cref="NotSupportedException">
        /// Always throws NotSupportedException
        /// </exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
