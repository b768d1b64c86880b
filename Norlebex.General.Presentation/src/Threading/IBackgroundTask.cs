using Norlebex.General.Presentation.Threading.Tasks;

namespace Norlebex.General.Presentation.Threading
{
    /// <summary>
    /// A task running in the background.
    /// </summary>
    public interface IBackgroundTask : ITask
    {
    }
}
