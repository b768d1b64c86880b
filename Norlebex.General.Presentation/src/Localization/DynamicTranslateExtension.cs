using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Localization
{
    /// <summary>
    /// Dynamically translates the Content of a XAML object or the key given via constructor/property.
    /// </summary>
    /// <example>
    /// <![CDATA[
    /// <DataTemplate DataType="Translate:TimeSpanViewModel">
    /// <Label Content="{l:DynamicTranslate {Binding Options/Key} }" />
    /// </DataType>
    /// ]]>
    /// <![CDATA[
    /// <Label Content="{l:DynamicTranslate TranslationKeyOfView, LocalizationNamespace=MyNamespace, KeyConverter={StaticResource KeyConverter}" />
    /// ]]>
    /// </example>
    [ContentProperty("KeyBinding")]
    public sealed class DynamicTranslateExtension : MultiBinding, IMultiValueConverter
    {
        /// <summary>
        /// Passed as the target type to KeyConverter, because the converted key is always used as a
        /// string.
        /// </summary>
        private static readonly Type StringType = typeof(string);

        /// <summary>
        /// This is a placeholder, so slot 1 of Bindings is always occupied and Convert can rely on
        /// exactly two values.
        /// </summary>
        private static readonly Binding EmptyBinding = new Binding { Source = null };
        
        private Binding _keyBinding;

        /// <summary>
        /// Constructor for creating evaluation of Content or given Key using TranslationContext.
        /// </summary>
        /// <param name="keyBinding">Key (binding) to translate (null is interpreted as an empty binding)</param>
        public DynamicTranslateExtension(Binding keyBinding)
        {
            // A null key falls back to the placeholder, which keeps the two-slot layout.
            _keyBinding = keyBinding ?? EmptyBinding;

            // Mode and Converter are set through base because the hiding setters below throw.
            base.Mode = BindingMode.OneWay;
            base.Converter = this;
            // The order matters: Convert reads the context from index 0 and the key from index 1.
            Bindings.Add(TranslationContextBinding.DefaultTranslationContext);
            Bindings.Add(_keyBinding);
        }

        /// <summary>
        /// Constructor for creating evaluation of Content using TranslationContext.
        /// </summary>
        public DynamicTranslateExtension()
            : this(null)
        {
        }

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
        /// <exception cref="InvalidOperationException">
        /// Only ITranslationContext and the key binding have to be provided!
        /// </exception>
        /// <exception cref="System.InvalidOperationException">Only ITranslationContext and the key binding have to be provided!</exception>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly two values are expected. Adding further bindings to Bindings makes every
            // conversion throw.
            if (values.Length != 2)
            {
                throw new InvalidOperationException("Only ITranslationContext and the key binding have to be provided!");
            }

            var context = values[0] as ITranslationContext;
            var key = values[1];

            // Two cases to handle unset value, even possible in OneWayToSource or OneTime bindings...
            if (key == null || key == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            // The context is missing while no TranslationContext reaches the element, for example
            // before it joins a tree that has one.
            if (context == null || context == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            string translationKey = null;

            // LocalizationNamespace takes precedence, and KeyConverter is then ignored. No
            // separator is inserted: namespace "Orders." with key "Title" gives "Orders.Title".
            if (LocalizationNamespace != null)
            {
                translationKey = Format.Invariant("{0}{1}", LocalizationNamespace, key);
            }
            else if (KeyConverter != null)
            {
                // The raw bound value is handed to the converter, which builds the actual key from
                // it.
                var convertedKey = KeyConverter.Convert(key, StringType, parameter, culture);
                    
                // A null result leaves translationKey null, which ends in UnsetValue below.
                if (convertedKey != null)
                {
                    // DoNothing makes the raw bound value appear untranslated.
                    if (convertedKey == Binding.DoNothing)
                    {
                        return key;
                    }

                    translationKey = convertedKey.ToString();
                }
            }
            else
            {
                translationKey = key.ToString();
            }

            // A null or empty key is never sent to the context. For example, a key whose
            // ToString() is "" yields UnsetValue.
            if (!String.IsNullOrEmpty(translationKey))
            {
                return context.Translate(translationKey);
            }

            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// This method is not supported, due to a (XAML-related) lack in .NET framework. Instead, use the standard <see cref="Binding"/>.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <exception cref="NotSupportedException">
        /// Method always throws NotSupportedException
        /// </exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #region Invalid properties/setters

        /// <summary>
        /// Forbidden property/setter hider for XAML usage : <see cref="TranslationContextBinding.ThrowInvalidPropertySetter"/>
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Mode should not be set</exception>
        public new BindingMode Mode
        {
            get { return base.Mode; }
            // Mode is fixed to OneWay by the constructor, and the converter must stay this
            // instance.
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

        #region Single properties

        /// <summary>
        /// Gets or sets the key; Usually a const being called via relative binding in label context.
        /// </summary>
        [ConstructorArgument("keyBinding")]
        public Binding KeyBinding
        {
            get { return _keyBinding; }
            set
            {
                _keyBinding = value;
                // The key slot is replaced rather than appended, so assigning KeyBinding from XAML
                // after construction keeps exactly two bindings.
                this.Bindings[1] = _keyBinding;
            }
        }

        /// <summary>
        /// Optional local namespace in language files, if the key is not defined on top level namespace.
        /// </summary>
        public string LocalizationNamespace { get; set; }

        /// <summary>
        /// Gets or sets the converter to process the (binded) key first (e.g. build the real key out of a simple value).
        /// </summary>
        public IValueConverter KeyConverter { get; set; }

        #endregion
    }
}
