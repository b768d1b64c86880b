namespace Norlebex.General.Presentation.Commands
{
    /// <summary>
    /// A command whose host can make it raise CanExecuteChanged.
    /// </summary>
    public interface IRaiseCanExecuteChanged
    {
        void RaiseCanExecuteChanged();
    }
}
