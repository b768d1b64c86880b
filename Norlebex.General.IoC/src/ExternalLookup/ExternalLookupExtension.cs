/*
 * Hooks an external lookup into a Unity container by adding a strategy that consults it during the
 * lifetime build stage.
 */
using Unity.Builder;
using Unity.Extension;

namespace Norlebex.General.IoC.ExternalLookup
{
    internal class ExternalLookupExtension : UnityContainerExtension
    {
        private readonly IExternalLookup _externalLookup;

        public ExternalLookupExtension(IExternalLookup externalLookup)
        {
            _externalLookup = externalLookup;
        }

        protected override void Initialize()
        {
            Context.Strategies.Add(new ExternalLookupStrategy(_externalLookup), UnityBuildStage.Lifetime);
        }
    }
}
