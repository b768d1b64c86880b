/*
 * Runs attribute-based validation over an object's public properties and feeds the resulting error
 * text into WPF's binding validation. Validate reflects over one named property or over all of
 * them, calls each attribute that implements IValidator, and joins the non-empty messages with new
 * lines. The attached Error property connects this to the UI. The first time it is set to a
 * non-null value on an element, OnErrorChanged attaches a hidden OneWayToSource binding carrying
 * an InternalRule. Every later change of Error re-runs that rule, which reads Error back and fails
 * whenever it holds text.
 */
namespace Norlebex.General.Presentation.Validation
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    public static class ValidationManager
    {
        /// <summary>
        /// Returns an empty string when no validator reports an error, otherwise one line per
        /// message; a property carrying RequiredAttribute with an empty value yields 'Required;'
        /// followed by the property name.
        /// </summary>
        public static string Validate(string name, object instance)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            var type = instance.GetType();
            var errorList = new List<string>();

            // A null or empty name means the whole object; a name that matches no public instance
            // property adds no errors and does not throw.
            if (!String.IsNullOrEmpty(name))
            {
                ValidateProperty(name, instance, errorList);
            }
            else
            {
                // Loop for all the properties
                var pros = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                foreach (var pro in pros)
                {
                    ValidateProperty(pro.Name, instance, errorList);
                }
            }

            return String.Join(Environment.NewLine, errorList.ToArray());
        }

        /// <summary>
        /// Writes a public instance property by name through reflection; an unknown name is
        /// ignored, while a value of the wrong type makes PropertyInfo.SetValue throw.
        /// </summary>
        public static void SetValue(string propertyName, object instance, object value)
        {
            var type = instance.GetType();
            PropertyInfo property = type.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public);
            if (property != null)
            {
                property.SetValue(instance, value, null);
            }
        }

        /// <summary>
        /// Appends the messages of each IValidator attribute on the named property to errorList;
        /// GetCustomAttributes is called with true, so inherited attributes count too.
        /// </summary>
        private static void ValidateProperty(string name, object instance, ICollection<string> errorList)
        {
            var type = instance.GetType();

            PropertyInfo property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            if (property == null)
            {
                return;
            }

            // Loop all the attributes and validate them
            var attributes = property.GetCustomAttributes(true);
            foreach (var attribute in attributes)
            {
                // Attributes that are not validators are skipped, and the property value is read
                // only after a validator is found, once per validator.
                var validator = attribute as IValidator;
                if (validator == null)
                {
                    continue;
                }

                // Get value for specified property
                var value = property.GetValue(instance, null);

                // Validate this value
                var error = validator.Validate(name, value);
                // Validators signal success with null or an empty string; any other text is a
                // message in the 'Key;Name;...' form they build.
                if (!string.IsNullOrEmpty(error))
                {
                    errorList.Add(error);
                }
            }
        }

        #region Attached Properties

        /// <summary>
        /// Setting Error on an element is the public entry point, and its change callback drives
        /// the hidden binding; the two private attached properties only give that binding a source
        /// and a target on the same element.
        /// </summary>
        public static readonly DependencyProperty ErrorProperty = DependencyProperty.RegisterAttached("Error", typeof(string), typeof(ValidationManager), new PropertyMetadata(null, OnErrorChanged));
        private static readonly DependencyProperty BindingErrorSourceProperty = DependencyProperty.RegisterAttached("BindingErrorSource", typeof(object), typeof(ValidationManager), null);
        private static readonly DependencyProperty BindingErrorTargetProperty = DependencyProperty.RegisterAttached("BindingErrorTarget", typeof(object), typeof(ValidationManager), null);

        [SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "Test on NULL is needed.")]
        public static string GetError(DependencyObject d)
        {
            return (string)d.GetValue(ErrorProperty);
        }

        [SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "Test on NULL is needed.")]
        public static void SetError(DependencyObject d, string value)
        {
            d.SetValue(ErrorProperty, value);
        }
        #endregion

        /// <summary>
        ///  The callback to perform any custom logic when the Error property changes.
        /// </summary>
        /// <param name="d">The DependencyObject on which the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
        static void OnErrorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The binding is created once per element and then reused, so each later change only
            // calls UpdateSource.
            BindingExpressionBase bindingExpression = BindingOperations.GetBindingExpressionBase(d, BindingErrorTargetProperty);
            // Nothing is attached while the element has never had an error, so setting null on a
            // fresh element has no effect.
            if (bindingExpression == null && e.NewValue != null)
            {
                // Source and target are both the element itself; with OneWayToSource, UpdateSource
                // pushes from BindingErrorTarget to BindingErrorSource, and that push is what runs
                // the validation rules.
                var binding = new Binding
                {
                    Source = d,
                    Path = new PropertyPath(BindingErrorSourceProperty),
                    Mode = BindingMode.OneWayToSource
                };

                // Add the internal ValidationRule to binding
                binding.ValidationRules.Add(new InternalRule(d));
                bindingExpression = BindingOperations.SetBinding(d, BindingErrorTargetProperty, binding);
            }
            if (bindingExpression != null)
            {
                // UpdateSource runs InternalRule; a failing result marks the element invalid in
                // WPF's Validation, and a passing result after Error is cleared removes that
                // state.
                bindingExpression.UpdateSource();
            }
        }
    }

    /// <summary>
    /// Validation rule tied to one element. It ignores the value being transferred and reports that
    /// element's current Error text, so the binding's validity mirrors the property.
    /// </summary>
    sealed class InternalRule : ValidationRule
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InternalRule"/> class.
        /// </summary>
        /// <param name="dependencyProperty">The dependency property.</param>
        public InternalRule(DependencyObject dependencyProperty)
        {
            _dependencyProperty = dependencyProperty;
        }

        /// <summary>
        /// Validate the specified value of the dependency property.
        /// </summary>
        /// <param name="value">The value of the dependency property.</param>
        /// <param name="cultureInfo">The current culture information.</param>
        /// <returns>The result of the validation</returns>
        [SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "Test on NULL is needed.")]
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // Get result
            var result = ValidationManager.GetError(_dependencyProperty);
            // Null or empty text counts as valid; any other text becomes the error content WPF
            // shows.
            if (string.IsNullOrEmpty(result))
            {
                return ValidationResult.ValidResult;
            }

            return new ValidationResult(false, result);
        }

        /// <summary>
        /// Element whose Error value is read on each validation.
        /// </summary>
        private readonly DependencyObject _dependencyProperty;
    }
}
