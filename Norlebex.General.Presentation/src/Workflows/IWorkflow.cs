/*
 * An untyped marker lets registries hold any workflow; the typed form runs and returns a result.
 */
namespace Norlebex.General.Presentation.Workflows
{
    public interface IWorkflow
    {
    }

    public interface IWorkflow<out TResult> : IWorkflow
    {
        TResult Run();
    }
}
