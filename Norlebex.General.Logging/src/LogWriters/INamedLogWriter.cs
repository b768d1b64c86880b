/*
 * A severity-based log writer that also exposes its category name.
 */
namespace Norlebex.General.Logging.LogWriters
{
    public interface INamedLogWriter : ISeverityBasedLogWriter
    {
        string Category { get; }
    }
}
