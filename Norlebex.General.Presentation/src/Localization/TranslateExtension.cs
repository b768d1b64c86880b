using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using JetBrains.Annotations;
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Localization
{
    /// <summary>
    /// Statically translates Content found in the context using an attached TranslationContext found in hierarchy.
    /// </summary>
    /// <remarks>
    /// Consider the underlying <see cref="Binding"/>'s <see cref="Binding.UpdateSourceTrigger"/> property if other than <see cref="UpdateSourceTrigger.Default"/> is required.
    /// </remarks>
    /// <example>
    /// <![CDATA[
    /// <DataTemplate DataType="Translate:TimeSpanViewModel">
    ///     <Label Content="{l:Translate Key=DayDuration.Value}" />
    /// </DataType>
    /// ]]>
    /// </example>
    [ContentProperty("Key")]
    public sealed class TranslateExtension : TranslationContextBinding, IValueConverter
    {
        /// <summary>
        /// Constructor for creating evaluation of the key attribute <see cref="Key" /> using TranslationContext and relative/ancestor type search (without converter).
        /// </summary>
        public TranslateExtension()
            : this(String.Empty)
        {
        }

        /// <summary>
        /// Constructor for creating evaluation of the key given as <paramref name="key" /> using TranslationContext  and relative/ancestor type search (without converter).
        /// </summary>
        /// <param name="key">The key.</param>
        public TranslateExtension([NoEnumeration] string key)
            : this(key, null)
        {
        }

        /// <summary>
        /// Constructor for creating evaluation of the key given as <paramref name="key" /> using TranslationContext and <paramref name="keyConverter" /> and relative/ancestor type search.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="keyConverter">The key converter.</param>
        public TranslateExtension([NoEnumeration] string key, IValueConverter keyConverter)
        {
            // A null or empty key throws in Convert.
            Key = key;
            KeyConverter = keyConverter;
            // Set through base because the hiding Converter setter throws.
            base.Converter = this;
        }

        #region Provided constructor or properties

        /// <summary>
        /// Gets or sets the key. 
        /// </summary>
        [NoEnumeration]
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the key converter.
        /// </summary>
        public IValueConverter KeyConverter { get; set; }

        #endregion

        /// <summary>
        /// Gets or sets the converter. Invalid setter for XAML usage whould be hidden, but problem with overriden DependencyProperty. Don't use. <see cref="ThrowInvalidPropertySetter"/>
        /// </summary>
        public new IValueConverter Converter
        {
            get { return base.Converter; }
            set { ThrowInvalidPropertySetter("Converter"); }
        }

        /// <summary>
        /// Converts a TranslationContext in the Content and returns the translated value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <exception cref="System.ArgumentException">No key provided. Specify the key to translate as constructor argument or as Key property</exception>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameterless constructor stores an empty key, which is rejected as missing too.
            if (String.IsNullOrEmpty(Key))
            {
                throw new ArgumentException("No key provided. Specify the key to translate as constructor argument or as Key property");
            }

            // Provide TranslationContext binding that is found. Also null is possible (for reset).
            var context = value as ITranslationContext;

            // With no context, UnsetValue lets the target fall back instead of showing a key or an
            // empty text.
            if (context == null)
            {
                return DependencyProperty.UnsetValue;
            }

            var key = Key;

            if (KeyConverter != null)
            {
                // KeyConverter turns the key into the one that is looked up, as in
                // DynamicTranslateExtension.
                key = KeyConverter.Convert(Key, typeof(string), parameter, culture)?.ToString();
            }

            return context.Translate(key);
        }

        /// <summary>
        /// Not supported, as the <see cref="TranslationContextBinding"/> provided should not be set.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
