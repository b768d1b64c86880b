using Norlebex.General.Presentation.Threading.Tasks;

namespace Norlebex.General.Presentation.Threading
{
    /// <summary>
    /// What a background handler sees of its task: its data, and the progress it reports.
    /// </summary>
    public interface IBackgroundTaskUpdate : ITaskUpdate
    {
        object TaskData { get; }
    }
}
