/*
 * Property name strings for change notifications of the queued tasks info.
 */
namespace Norlebex.General.Presentation.Threading.Internal
{
    internal static class QueuedBackgroundTasksInfoPropertyNames
    {
        public const string MaxParallelBackgroundTasksCount = "MaxParallelBackgroundTasksCount";
    }
}
