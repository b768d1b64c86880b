namespace Norlebex.General.Presentation.Workflows
{
    /// <summary>
    /// A workflow that knows where it was started from.
    /// </summary>
    public interface IIdentifiableWorkflow<out TResult> : IWorkflow<TResult>
    {
        WorkflowSourceId SourceId { get; }

        TResult Run(WorkflowSourceId sourceId);
    }
}
