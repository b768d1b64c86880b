using Norlebex.General.Core;
using Norlebex.General.Core.Reflection;
using Norlebex.General.Presentation.Localization;

namespace Norlebex.General.Presentation.Infrastructure
{
	/// <summary>
	/// A helper class related to localization concerns.
	/// </summary>
	public static class LocalizationHelper
	{
		/// <summary>
		/// Creates the default translation provider based on the provided resource assembly names.
		/// </summary>
		/// <param name="resourceAssemblyNames">the resource assembly names</param>
		/// <returns>the provider instance</returns>
		public static ITranslationProviderControl CreateTranslationProvider(string[] resourceAssemblyNames)
		{
			// An empty array yields a provider with no sub-providers. Sub-providers are added in
			// array order, then in resource stream order.
			Guard.ArgumentNotNull(resourceAssemblyNames, "resourceAssemblyNames");

			var provider = new TranslationProvider();

			foreach (var resourceAssemblyName in resourceAssemblyNames)
			{
				// Assembly.Load throws if a name cannot be resolved, so one bad name stops the
				// whole call.
				var assembly = System.Reflection.Assembly.Load(resourceAssemblyName);
				foreach (var resourceStreamName in AssemblyExtensions.GetResourceStreamNames(assembly))
				{
					var resourceManager = new System.Resources.ResourceManager(resourceStreamName, assembly);
					var translationProvider = new ResourceFileTranslationProvider(resourceManager);
					provider.AddTranslationProvider(translationProvider);
				}
			}

			return provider;
		}
	}
}
