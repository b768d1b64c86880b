/*
 * Configuration of a Unity extension that maps a source type to a target type implementing named
 * initialization and assignable to the source.
 */
using Norlebex.General.IoC.NamedInitialization;
using Unity.Extension;

namespace Norlebex.General.IoC.Unity.NamedInitialization
{
    public interface INamedInitializationConfiguration : IUnityContainerExtensionConfigurator
    {
        void RegisterTypeMapping<TSource, TTarget>()
            where TSource : class
            where TTarget : INamedInitialization, TSource;
    }
}
