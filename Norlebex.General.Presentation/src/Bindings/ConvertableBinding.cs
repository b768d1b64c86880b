using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.General.Presentation.Bindings
{
	/// <summary>
	/// Abstract base class for all MarkupExtensions which use the default WPF mechanisms for binding.
	/// Supports <b>multiple</b> bindings.
	/// <para>
	/// Bindings: provides the value binding components. Serves as a substitution for {Binding ...} markup extension.
	/// Values are used to lookup a resource in the resource chain for the current control.
	/// If the binding returns null we return the default value from the bound property.
	/// </para>
	/// </summary>
	public abstract class ConvertableBinding : MarkupExtension
	{
		/// <summary>
		/// Internal helper class for converting. We cannot use the ConvertableBinding instance, because the ConvertBack method sadly isn't
		/// designed for WPF, and the pseudo implementation throws an exception. A simple custom IValueConverter representing the real
		/// ConvertableBinding and asking for the additional parmeters serves as additional intermediary.
		/// </summary>
		private class ConverterHelper : IMultiValueConverter
		{
			private readonly ConvertableBinding _target;

			/// <summary>
			/// The dependency object where the binding takes place - needed to access the correct resource dictionary (local last, but with correct priority).
			/// </summary>
			public DependencyObject Container { private get; set; }

			/// <summary>
			/// Initializes the instance.
			/// </summary>
			/// <param name="target">the target to call whenever binding has been changed</param>
			public ConverterHelper(ConvertableBinding target)
			{
				_target = target;
			}

			/// <summary>
			/// Function calls the target converter.
			/// </summary>
			/// <param name="values">array of binding results</param>
			/// <param name="targetType">The target type.</param>
			/// <param name="parameter">The parameter (not supported).</param>
			/// <param name="culture">The culture onfo.</param>
			/// <returns>converted value</returns>
			public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
			{
				// This returns null until ProvideValue has stored a DependencyObject target.
				return Container == null ? null : _target.Convert(Container, values, targetType, culture);
			}

			/// <summary>
			/// Function throws a <see cref="NotImplementedException"/>.
			/// </summary>
			/// <param name="value">The value (ignored).</param>
			/// <param name="targetTypes">The target types (ignored).</param>
			/// <param name="parameter">The parameter (ignored).</param>
			/// <param name="culture">The culture info (ignored).</param>
			/// <exception cref="NotImplementedException">In all cases.</exception>
			public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
			{
				// Because ConvertBack always throws, bindings from this extension must stay
				// one-way. A TwoWay target would throw on every update back to the source.
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// The MultiBinding is built once per extension instance and reused on every later
		/// ProvideValue call.
		/// </summary>
		private MultiBinding _binding;

		private readonly ConverterHelper _converterHelper;

		/// <summary>
		/// Construction allocates all resources needed for this helper markup extension.
		/// </summary>
		protected ConvertableBinding()
		{
			_converterHelper = new ConverterHelper(this);
		}

		/// <summary>
		/// The Binding when this helper markup extension is used.
		/// </summary>
		public sealed override object ProvideValue(IServiceProvider serviceProvider)
		{
			// Without a target provider there is nothing to bind, so null is returned.
			if (serviceProvider.GetService(typeof(IProvideValueTarget)) is not IProvideValueTarget target)
			{
				return null;
			}
			// In templates and styles the target is not yet a DependencyObject. Returning this
			// makes WPF call ProvideValue again for the real element.
			if (target.TargetObject is not DependencyObject container)
			{
				return this;
			}
			// One helper is shared by all targets of this instance. It keeps only the latest
			// target, and every binding from this instance resolves resources against it.
			_converterHelper.Container = container;

			if (_binding != null)
			{
				return _binding.ProvideValue(serviceProvider);
			}
			_binding = new MultiBinding();
			// GetBindings must return a non-empty sequence.
			var bindings = GetBindings().ToArray() ?? throw new InvalidOperationException("Bindings cannot be null!");
			if (bindings.Length == 0)
			{
				throw new InvalidOperationException("Bindings cannot be empty!");
			}
			foreach (var b in bindings)
			{
				_binding.Bindings.Add(b);
			}
			_binding.Converter = _converterHelper;

			// The culture of the first binding applies to the whole MultiBinding and is the
			// culture handed to Convert.
			_binding.ConverterCulture = bindings.First().ConverterCulture;

			return _binding.ProvideValue(serviceProvider);
		}

		/// <summary>
		/// You need to overwrite this function to return your own bindings to resources.
		/// </summary>
		/// <returns>collection of bindings</returns>
		protected abstract IEnumerable<System.Windows.Data.Binding> GetBindings();

		/// <summary>
		/// Called whenever a return value needs to be returned.
		/// You can use the resource retuned and process it further before returning a value.
		/// </summary>
		/// <param name="container">the dependency object container - useful for resource resolvance</param>
		/// <param name="bindings">the bindings array which you defined earlier</param>
		/// <param name="targetType">the target type of the property to set</param>
		/// <param name="culture">the converter culture</param>
 		/// <returns>the value returned to the binding system - set a wrong value here and WPF may throw an exception</returns>
		protected abstract object Convert(DependencyObject container, object[] bindings, Type targetType, CultureInfo culture);
	}
}
