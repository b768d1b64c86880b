namespace Norlebex.General.Logging
{
    public interface ILogFolderProvider
    {
        string LogFolder { get; }
    }
}
