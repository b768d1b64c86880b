/*
 * A workflow factory that can also open a nested child workflow context.
 */
namespace Norlebex.General.Presentation.Workflows
{
    public interface IChildWorkflowFactory : IWorkflowFactory
    {
        IChildWorkflowContext CreateChildWorkflowContext();
    }
}
