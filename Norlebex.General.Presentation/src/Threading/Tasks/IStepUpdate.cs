namespace Norlebex.General.Presentation.Threading.Tasks
{
    /// <summary>
    /// Progress counted in steps.
    /// </summary>
    public interface IStepUpdate : ITaskUpdate
    {
        void StepHasBeenPerformed();

        void SetProgress(int stepCount);
    }
}
