/*
 * Before Unity builds an interface that has no container registration, this strategy asks an
 * external lookup for an instance and returns it if one is found.
 */
using Unity.Builder;
using Unity.Builder.Strategy;
using Unity.Registration;

namespace Norlebex.General.IoC.ExternalLookup
{
    internal class ExternalLookupStrategy : BuilderStrategy
    {
        private readonly IExternalLookup _externalLookup;

        public ExternalLookupStrategy(IExternalLookup externalLookup)
        {
            _externalLookup = externalLookup;
        }

        public override void PreBuildUp(IBuilderContext context)
        {
            // Only interfaces without an explicit container registration are looked up. A null
            // result falls through to Unity's normal pipeline.
            if (!(context.Registration is ContainerRegistration) && context.BuildKey.Type.IsInterface)
            {
                // no interface registered -> lookup externally
                var instance = _externalLookup.Lookup(context.BuildKey.Type, context.BuildKey.Name);
                if (instance != null)
                {
                    // found -> return it
                    context.Existing = instance;
                    // Marking the build complete stops the remaining strategies, so the external
                    // instance is used as is.
                    context.BuildComplete = true;

                    return;
                }
            }
        }
    }
}
