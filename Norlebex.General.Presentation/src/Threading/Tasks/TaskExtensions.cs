using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Threading.Tasks
{
    /// <summary>
    /// Extension methods for the <see cref="ITask"/> interface.
    /// </summary>
    public static class TaskExtensions
    {
        /// <summary>
        /// Determines if the current task has been cancel request.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <returns><c>True</c> if the state of the task is <see cref="TaskState.CancelRequested"/>; otherwise, <c>false</c>.</returns>
        public static bool IsCancelRequested(this ITask task)
        {
            Guard.ArgumentNotNull(task, "task");

            // This reports only the requested state; a task that has already moved on to another
            // state is not reported as canceled.
            return task.State == TaskState.CancelRequested;
        }
    }
}
