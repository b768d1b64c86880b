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
	/// Resource provider from the static resource dictionary.
	/// </summary>
	[ContentProperty("IdBinding")]
	public class StaticResourceBinding : ConvertableBinding
	{
		/// <summary>
		/// Binding for element id.
		/// </summary>
		public Binding IdBinding { get; set; }

		/// <summary>
		/// Converter for conversion into binding value.
		/// </summary>
		public IValueConverter Converter { get; set; }

		/// <summary>
		/// Additional parameter for converter.
		/// </summary>
		public object ConverterParameter { get; set; }

		/// <summary>
		/// Key type of converted key (when converter will be provided).
		/// </summary>
		public Type KeyType { get; set; }

		/// <summary>
		/// String format of value.
		/// </summary>
		public string IdFormatString { get; set; }

		/// <summary>
		/// The value to be returned from binding in case of exception during the provide value phase.
		/// </summary>
		public object FallbackValue { get; set; }

		/// <summary>
		/// Constructs the binding using convention of path.
		/// </summary>
		/// <param name="path">path of the resource id</param>
		public StaticResourceBinding(string path)
		{
			// IdBinding is the content property, so the markup form with a single path argument
			// binds the resource id.
			IdBinding = new Binding(path);
		}

		/// <summary>
		/// Returns a single binding for the resource ID.
		/// </summary>
		/// <returns>the binding</returns>
		protected override IEnumerable<Binding> GetBindings()
		{
			yield return IdBinding;
		}

		/// <summary>
		/// Generates the return value for the binding sytem.
		/// </summary>
		/// <param name="container">container to use for the retrieval of resources/</param>
		/// <param name="bindings">bindings used</param>
		/// <param name="targetType">target type of value</param>
		/// <param name="culture">name of culture</param>
		/// <returns>One of the existing resources for the resource ID</returns>
		protected override object Convert(DependencyObject container, object[] bindings, Type targetType, CultureInfo culture)
		{
			// A null id yields the target type's default, such as 0 for int or null for a
			// reference type. FallbackValue is not used in this case.
			if (bindings[0] == null)
			{
				return Default(targetType);
			}
			// Without a Converter, resourceId stays null here.
			var resourceId = Converter?.Convert(bindings[0], KeyType, ConverterParameter, culture);

			if (IdFormatString != null)
			{
				// The format gets the converted id, or the raw bound value if there is none. For
				// example, "Icon_{0}" with 3 gives "Icon_3".
				resourceId = string.Format(culture, IdFormatString, resourceId ?? bindings[0]);
			}

			if (resourceId == null)
			{
				// With no Converter and no format, the bound value itself is the key.
				resourceId = bindings[0];
			}

			// Only framework elements can search the resource chain. Any other container gets the
			// fallback.
			var retVal = (container switch
			{
				FrameworkElement fe => fe.TryFindResource(resourceId),
				FrameworkContentElement fec => fec.TryFindResource(resourceId),
				_ => null
			});
			if (retVal == null)
			{
				return FallbackValue ?? Default(targetType);
			}
			
			// A ResourceMapping is unwrapped so its Resource is returned, even when that Resource
			// is null.
			if (retVal is ResourceMapping mapping)
			{
				return mapping.Resource;
			}

			return retVal;
		}

		/// <summary>
		/// Returns default value for type.
		/// </summary>
		/// <param name="t">type to check</param>
		/// <returns>new instance for value types</returns>
		private static object Default(Type t)
		{
			// Value types get a boxed default, such as 0 or false.
			return t.IsValueType ? Activator.CreateInstance(t) : null;
		}
	}
}
