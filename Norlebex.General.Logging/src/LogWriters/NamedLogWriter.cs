/*
 * Severity-filtering wrapper that also carries the adjusted category name it was resolved for.
 */
namespace Norlebex.General.Logging.LogWriters
{
    public sealed class NamedLogWriter : SeverityBasedLogWriterWrapper, INamedLogWriter
    {
        public NamedLogWriter(ILogWriter writer, string adjustedCategory, LogSeverity severity)
            : base(writer, severity)
        {
            Category = adjustedCategory;
        }

        public string Category { get; private set; }
    }
}
