using Norlebex.General.Core;
using Norlebex.General.Presentation.Internal;

using System;
using System.Windows;
using System.Windows.Data;

namespace Norlebex.General.Presentation
{
    /// <summary>
    /// Provides a way to be notified if the requested dependency property value changes and enables to
    /// pervent references to the <see cref="PropertyChangeNotifier.PropertySource"/> owner
    /// </summary>
    /// <remarks>
    /// Because the <see cref="PropertyChangeNotifier.PropertySource"/> property value is
    /// stored in a weak reference, the feature is not supported for objects of type <see cref="string"/>, <see cref="char"/>
    /// <see cref="byte"/> and <see cref="Boolean"/>.
    /// </remarks>
    /// <example>
    /// This code snippet show how to monitor the <see cref="UIElement.IsMouseOverProperty"/> property
    /// <code>
    ///     var myPropertyChangeNotifier = 
    ///         new PropertyChangeNotifier(
    ///             myButton, 
    ///             "IsMouseOver", 
    ///             handleIsMouseOver);
    /// </code>
    /// </example>
    public sealed class PropertyChangeNotifier : DependencyObject, IDisposable
    {
        #region Fields

        /// <summary>
        /// The converter wraps the bound value, so the binding target does not keep a strong
        /// reference to that value.
        /// </summary>
        private static readonly ObjectToWeakReferenceConverter DefaultObjectToWeakReferenceConverter = new ObjectToWeakReferenceConverter();
        private static readonly DependencyProperty WeakParameterValueProperty =
            DependencyProperty.Register(
                "WeakParameterValue",
                typeof(object),
                typeof(PropertyChangeNotifier),
                new FrameworkPropertyMetadata(null, OnWeakParameterValueChanged));
        /// <summary>
        /// The control is held weakly so that this notifier does not keep the monitored object
        /// alive.
        /// </summary>
        private readonly WeakReference _weakControlReference;
        private readonly EventHandler _valueChangedHandler;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyChangeNotifier"/> class.
        /// </summary>
        /// <param name="control">The <c>control</c> to monitoring the dependency property.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="valueChangedHandler">The value changed handler.</param>
        /// <exception cref="ArgumentNullException"><paramref name="control" /> is <see langword="null" />.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="valueChangedHandler" /> is <see langword="null" />.</exception>
        public PropertyChangeNotifier(
            DependencyObject control,
            string propertyName,
            EventHandler valueChangedHandler)
            : this(control, new PropertyPath(propertyName), valueChangedHandler)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyChangeNotifier"/> class.
        /// </summary>
        /// <param name="control">The <c>control</c> to monitoring the dependency property.</param>
        /// <param name="propertyPath">The property path.</param>
        /// <param name="valueChangedHandler">The value changed handler.</param>
        /// <exception cref="ArgumentNullException"><paramref name="control" /> is <see langword="null" />.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="propertyPath" /> is <see langword="null" />.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="valueChangedHandler" /> is <see langword="null" />.</exception>
        public PropertyChangeNotifier(
            DependencyObject control,
            PropertyPath propertyPath,
            EventHandler valueChangedHandler)
        {
            Guard.ArgumentNotNull(control, "control");
            Guard.ArgumentNotNull(propertyPath, "propertyPath");
            _valueChangedHandler = Guard.ArgumentNotNull(valueChangedHandler, "valueChangedHandler");

            _weakControlReference = new WeakReference(control);

            var myBinding =
                new Binding
                {
                    Source = control,
                    Path = propertyPath,
                    Mode = BindingMode.OneWay,
                    Converter = DefaultObjectToWeakReferenceConverter
                };

            // Every change to the bound value raises OnWeakParameterValueChanged, and that in turn
            // calls the handler.
            BindingOperations.SetBinding(this, WeakParameterValueProperty, myBinding);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the property source. This reference is weak.
        /// </summary>
        /// <remarks>
        /// Because this is a weak reference the returned reference can be null
        /// if the assigned owner object is already freed by the garbage collector.
        /// </remarks>
        public DependencyObject PropertySource
        {
            get
            {
                // Checking IsAlive first only covers the common case. Target can still become null
                // afterwards, and the 'as' cast covers that.
                if (!_weakControlReference.IsAlive)
                {
                    return null;
                }

                return _weakControlReference.Target as DependencyObject;
            }
        }

        public bool IsAlive
        {
            get
            {
                return _weakControlReference.IsAlive;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A notifier matches only when the same live source and the same handler delegate are
        /// given. A collected source never matches.
        /// </summary>
        public bool MatchesRegistration(DependencyObject sourceObject, EventHandler valueChangedHandler)
        {
            return sourceObject != null &&
                ReferenceEquals(this.PropertySource, sourceObject) &&
                valueChangedHandler == _valueChangedHandler;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called when the weak property value has changed.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnWeakParameterValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var notifier = (PropertyChangeNotifier)d;

            // The sender is the source object, which can be null if it has already been collected.
            // EventArgs.Empty is passed, so the old and new values are not supplied.
            notifier._valueChangedHandler(notifier.PropertySource, EventArgs.Empty);
        }

        /// <summary>
        /// Cleans up the bindigs.
        /// </summary>
        public void Dispose()
        {
            // Clearing the binding stops notifications. The weak reference itself stays in place.
            BindingOperations.ClearBinding(this, WeakParameterValueProperty);
        }

        #endregion
    }
}
