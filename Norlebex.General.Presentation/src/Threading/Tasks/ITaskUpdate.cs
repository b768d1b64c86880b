/*
 * Extends a task with the calls its own work uses to report progress: current info, percentages
 * and counted steps.
 */
namespace Norlebex.General.Presentation.Threading.Tasks
{
    /// <summary>
    /// The progress a task's work reports.
    /// </summary>
    public interface ITaskUpdate : ITask
    {
        void UpdateCurrentInfo(object currentInfo);

        IStepUpdate InitializeSteps(int stepCount);

        void SetStartPercentage(double startPercentage);

        void SetPercentage(double percentage);

        /// <summary>
        /// Decides whether a cancel request aborts the running work.
        /// </summary>
        bool AbortOnCancelRequest { get; set; }
    }
}
