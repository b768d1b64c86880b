namespace Norlebex.General.Logging.Formatters
{
    /// <summary>
    /// Chooses how log entries are written; <see cref="Undefined"/> means not set yet.
    /// </summary>
    public enum LogEventFormatter
    {
        Undefined,
        Classic,
        Json
    }
}
