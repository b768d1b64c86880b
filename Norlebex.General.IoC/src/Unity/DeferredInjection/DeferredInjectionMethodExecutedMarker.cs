/*
 * Declares a class with no members that implements IDeferredInjectionMethodExecutedMarker.
 */
namespace Norlebex.General.IoC.Unity.DeferredInjection
{
    public class DeferredInjectionMethodExecutedMarker : IDeferredInjectionMethodExecutedMarker
    {
    }
}
