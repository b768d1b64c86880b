using System;
using System.Windows;
using System.Windows.Data;
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Localization
{
    /// <summary>
    /// Base class for translation XAML extensions.
    /// Provide the most specific TranslationContext for the bound object
    /// </summary>
    public class TranslationContextBinding : Binding
    {
        /// <summary>
        /// Binds an element to its own TranslationContext attached property, so the inherited
        /// context flows into the converters of derived extensions.
        /// </summary>
        public TranslationContextBinding()
        {
            // Self together with the attached-property path resolves the context the element sees,
            // including inherited ones. The base members are set because the hiding setters throw.
            base.RelativeSource = RelativeSource.Self;
            base.Mode = BindingMode.OneWay;
            base.Path = TranslationContextPath;
        }

        /// <summary>
        /// Throws an exception with a process formatted message, containing the property name.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <exception cref="InvalidOperationException">
        /// Setting the property '{propertyName}' through XAML is not allowed since it is used internally. Use an additional binding (e.g. via Tag property) instead.
        /// </exception>
        public static void ThrowInvalidPropertySetter(string propertyName)
        {
            // The message is formatted with the invariant culture, so it does not depend on the UI
            // language.
            throw new InvalidOperationException(Format.Invariant("Setting the property '{0}' through XAML is not allowed since it is used internally. Use an additional binding (e.g. via Tag property) instead.", propertyName));
        }

        #region Invalid properties/setters

        /// <summary>
        /// Forbidden property/setter hider for XAML usage : <see cref="ThrowInvalidPropertySetter"/>
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Path should not be set</exception>
        public virtual PropertyPath Path
        {
            get
            {
                return base.Path;
            }

            set
            {
                ThrowInvalidPropertySetter("Path");
            }
        }

        /// <summary>
        /// Forbidden property/setter hider for XAML usage : <see cref="ThrowInvalidPropertySetter"/>
        /// </summary>
        /// <exception cref="System.InvalidOperationException">RelativeSource should not be set</exception>
        public virtual RelativeSource RelativeSource
        {
            get
            {
                return base.RelativeSource;
            }

            set
            {
                ThrowInvalidPropertySetter("RelativeSource");
            }
        }

        /// <summary>
        /// Forbidden property/setter hider for XAML usage : <see cref="ThrowInvalidPropertySetter"/>
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Mode should not be set</exception>
        public virtual BindingMode Mode
        {
            get
            {
                return base.Mode;
            }

            set
            {
                ThrowInvalidPropertySetter("Mode");
            }
        }

        #endregion

        /// <summary>
        /// Must stay declared above DefaultTranslationContext. That field's constructor reads this
        /// path during static initialization, so reordering would give it a null path.
        /// </summary>
        private static readonly PropertyPath TranslationContextPath = new PropertyPath(TranslationContext.TranslationContextProperty);

        /// <summary>
        /// The default binding to the translation context of the bound object.
        /// </summary>
        public static readonly Binding DefaultTranslationContext = new TranslationContextBinding();
    }
}
