using Unity.Builder;
using Unity.Extension;

using Norlebex.General.IoC.NamedInitialization;

namespace Norlebex.General.IoC.Unity.NamedInitialization
{
    /// <summary>
    /// defines a named instance initialization extension for the Unity IoC container
    /// </summary>
    public class NamedInitializationExtension : UnityContainerExtension, INamedInitializationConfiguration
    {
        // key mappings policy is shared between 
        // NamedInitializationExtension and KeyMappingStrategy which are maintaining the whole key mappings extension feature
        private readonly KeyMappingsPolicy _mappingsPolicy = new KeyMappingsPolicy();

        /// <summary>
        /// Each source type maps to one target registered without a name; the constraint guarantees
        /// the target can receive the requested name.
        /// </summary>
        public void RegisterTypeMapping<TSource, TTarget>()
            where TSource : class
            where TTarget: INamedInitialization, TSource
        {
            _mappingsPolicy.Add(typeof(TSource), new NamedTypeBuildKey(typeof(TTarget)));
        }

        #region UnityContainerExtension

        /// <summary>
        ///  Initializes named initialization extension by adding our builder strategy to the Builder
        ///  <see cref="KeyMappingStrategy"/> has to be inserted in TypeMapping stage
        ///  <see cref="NamedInitializationStrategy"/> has to be inserted in PostInitialization stage
        /// </summary>
        protected override void Initialize()
        {
            // Key mapping must run in TypeMapping so the build key is redirected before creation,
            // and naming in PostInitialization, after the instance exists.
            Context.Strategies.Add(new KeyMappingStrategy(_mappingsPolicy), UnityBuildStage.TypeMapping);
            Context.Strategies.Add(new NamedInitializationStrategy(), UnityBuildStage.PostInitialization);
        }
        #endregion
    }
}
