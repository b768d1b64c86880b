/*
 * Creates workflows of a requested type, limited to IWorkflow implementations.
 */
namespace Norlebex.General.Presentation.Workflows
{
    public interface IWorkflowFactory
    {
        TWorkflow CreateWorkflow<TWorkflow>() where TWorkflow : IWorkflow;
    }
}
