/*
 * A task update whose owner can make it raise PercentageFinishedChanged.
 */
namespace Norlebex.General.Presentation.Threading.Tasks
{
    public interface IInternalTaskUpdate : ITaskUpdate
    {
        void RaisePercentageFinishedChanged();
    }
}
