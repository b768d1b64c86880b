using Unity.Builder;
using Unity.Builder.Strategy;
using Unity.Policy;

namespace Norlebex.General.IoC.Unity.NamedInitialization
{
    /// <summary>
    /// Extended keymapping is required, because of fulfilling following features:
    /// - when requiring a type that is an interface, it needs to map default "non-named" instance
    /// - but when an named instance of this type is requested, NamedInitializationInfoPolicy needs to be created.
    /// (NamedInitializationExtension will fulfill this)
    /// </summary>
    internal class KeyMappingStrategy : BuilderStrategy
    {
        /// <summary>
        /// Shared with NamedInitializationExtension, so mappings registered there after this
        /// strategy is created are still seen here.
        /// </summary>
        private readonly IKeyMappingsPolicy _keyMappingsPolicy;

        public KeyMappingStrategy(IKeyMappingsPolicy keyMappingsPolicy)
        {
            _keyMappingsPolicy = keyMappingsPolicy;
        }

        public override void PreBuildUp(IBuilderContext context)
        {
            // A context without a build key or type has nothing to map and is passed through
            // unchanged.
            var type = context.BuildKey?.Type;
            if (type == null)
            {
                return;
            }

            NamedTypeBuildKey typeBuildKey;
            if (_keyMappingsPolicy.TryGetValue(type, out typeBuildKey))
            {
                // The requested name must be captured before the key is replaced, because the
                // mapped key carries no name.
                var buildName = context.BuildKey.Name;
                context.BuildKey = typeBuildKey;
                // The policy is keyed by the mapped key, which is the key
                // NamedInitializationStrategy later looks it up under.
                context.Policies.Set<INamedInitializationInfoPolicy>(new NamedInitializationInfoPolicy(buildName), context.BuildKey);
            }
        }
    }
}
