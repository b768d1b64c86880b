using global::Unity.Builder;
using global::Unity.Extension;

namespace Norlebex.General.IoC.Unity.ResolveAsArrayRule
{
    /// <summary>
    /// Implementation of <see cref="IResolveAsArrayRuleExtension{T}"/>. Should be used in <see cref="UnityBasedDependencyInjectionContainer"/> 
    /// as inner implementation rather than public API, and provide syntax sugar with no real value-adds.
    /// </summary>
    /// <typeparam name="T">Implementation detail. Doesn't matter.</typeparam>
    public class ResolveAsArrayRuleExtension<T>
        : UnityContainerExtension, IResolveAsArrayRuleExtension<T>
    {
        /// <summary>
        /// Runs in PreCreation so a forbidden resolution fails before any object is built.
        /// </summary>
        protected override void Initialize()
        {
            var resolveAsArrayRuleStrategy = new ResolveAsArrayRuleStrategy<T>();
            Context.Strategies.Add(resolveAsArrayRuleStrategy, UnityBuildStage.PreCreation);
        }
    }
}
