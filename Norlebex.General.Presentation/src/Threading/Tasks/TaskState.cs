namespace Norlebex.General.Presentation.Threading.Tasks
{
    /// <summary>
    /// The state of a task; a new task is <see cref="Running"/>.
    /// </summary>
    public enum TaskState
    {
        Running,
        CancelRequested,
        Finished,
        NotCompleted
    }
}
