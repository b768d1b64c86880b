namespace Norlebex.General.Presentation.Threading
{
    /// <summary>
    /// A finished background task: <see cref="EndTask"/> returns the handler's result or throws its exception.
    /// </summary>
    public interface IFinishedBackgroundTask
    {
        object EndTask();

        TResult EndTask<TResult>();

        bool ExceptionOccured { get; }

        object TaskData { get; }

        bool IsDispatched();
    }
}
