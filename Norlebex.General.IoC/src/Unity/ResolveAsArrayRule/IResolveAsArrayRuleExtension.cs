using global::Unity.Extension;

namespace Norlebex.General.IoC.Unity.ResolveAsArrayRule
{
    /// <summary>
    /// The configuration face of <see cref="ResolveAsArrayRuleExtension{T}"/>: types assignable to
    /// <typeparamref name="T"/> must always be resolved as an array.
    /// </summary>
    public interface IResolveAsArrayRuleExtension<T> : IUnityContainerExtensionConfigurator
    {
    }
}
