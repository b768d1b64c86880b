namespace Norlebex.General.Logging
{
    /// <summary>
    /// Severity of a log entry, ascending; Off is the highest threshold and lets nothing pass.
    /// </summary>
    public enum LogSeverity
    {
        Debug,
        Info,
        Warning,
        Error,
        Fatal,
        Off
    }
}
