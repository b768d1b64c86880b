namespace Norlebex.Chinook.UiFramework.Workflows
{
    /// <summary>
    /// The context a workflow runs its background tasks in; one is shared by the application.
    /// </summary>
    public interface IWorkflowWithBackgroundTaskContext
    {
    }
}
