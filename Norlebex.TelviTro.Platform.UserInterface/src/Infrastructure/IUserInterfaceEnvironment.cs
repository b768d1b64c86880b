namespace Norlebex.TelviTro.Platform.UserInterface.Infrastructure
{
    /// <summary>
    /// What the user interface shows of the application.
    /// </summary>
    public interface IUserInterfaceEnvironment
    {
        string ApplicationName { get; }

        string ApplicationVersion { get; }
    }
}
