namespace Norlebex.Chinook.UiFramework.Workflows
{
    public class WorkflowWithBackgroundTaskContext : IWorkflowWithBackgroundTaskContext
    {
    }
}
