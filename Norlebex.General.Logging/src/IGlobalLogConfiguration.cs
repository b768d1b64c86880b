namespace Norlebex.General.Logging
{
    /// <summary>
    /// This is the read-only side of the three settings that ILogFacilitiesManagerConfiguration
    /// makes settable.
    /// </summary>
    public interface IGlobalLogConfiguration
    {
        LogSeverity DefaultServiceSeverity { get; }

        LogSeverity MinimalSeverity { get; }

        bool IsLoggingEnabled { get; }
    }
}
