/*
 * A log writer with a severity that can be read and set.
 */
namespace Norlebex.General.Logging.LogWriters
{
    public interface ISeverityBasedLogWriter : ILogWriter
    {
        LogSeverity Severity { get; set; }
    }
}
