namespace Norlebex.General.IoC.Unity.DeferredInjection
{
    /// <summary>
    /// Marks a build whose deferred injection method has run.
    /// </summary>
    public interface IDeferredInjectionMethodExecutedMarker
    {
    }
}
