using Unity.Builder;
using Unity.Builder.Strategy;
using Unity.Policy;

using Norlebex.General.IoC.NamedInitialization;

namespace Norlebex.General.IoC.Unity.NamedInitialization
{
    /// <summary>
    /// BuilderStrategy for named instances initialization
    /// </summary>
    internal class NamedInitializationStrategy : BuilderStrategy
    {
        /// <summary>
        /// Situation is:
        ///     - non-null Existing instance is checked, because it could be null (when instance is not yet created)
        ///     
        /// when these conditions are true it is quite safe to cast instance behind context.Existing as INamedInitialization 
        /// because this class is created by NamedInitializationExtension which guarantees this.
        /// 
        /// On the other hand we try to load the policy from the context
        /// when these two conditions are met
        ///     - we created object (existing != null) and there is collabored policy created that caries name
        /// </summary>
        public override void PreBuildUp(IBuilderContext context)
        {
            // Runs for every build, so a missing instance is skipped.
            var existingInstance = context.Existing;
            if (existingInstance == null)
            {
                return;
            }

            // The key is rebuilt without a name to match how KeyMappingStrategy stored the policy.
            var key = new NamedTypeBuildKey(context.BuildKey.Type);
            var namedInitializationPolicy = context.Policies.Get<INamedInitializationInfoPolicy>(key);
            if (namedInitializationPolicy != null)
            {
                // The cast throws if a policy exists for a type that does not implement
                // INamedInitialization; only types mapped through RegisterTypeMapping get this
                // policy.
                var initializer = (INamedInitialization)existingInstance;
                initializer.Initialize(namedInitializationPolicy.Name);
            }
        }
    }
}
