/*
 * Forwards only events at or above a severity to a wrapped writer. The severity can be changed
 * after construction.
 */
namespace Norlebex.General.Logging.LogWriters
{
    public class SeverityBasedLogWriterWrapper : ISeverityBasedLogWriter
    {
        readonly ILogWriter _wrappedLogWriter;
        LogSeverity _severity;

        public SeverityBasedLogWriterWrapper(ILogWriter logWriter, LogSeverity severity)
        {
            _wrappedLogWriter = logWriter.ArgumentNotNull(nameof(logWriter));
            _severity = severity;
        }

        public ILogWriter WrappedLogWriter => _wrappedLogWriter;

        public LogSeverity Severity
        {
            get => _severity;
            set => _severity = value;
        }

        public void WriteLog(LogEventArgs logEntry)
        {
            // The same rule as IsIncluded: an event whose severity equals the threshold is
            // written.
            if (logEntry.Severity >= _severity)
            {
                _wrappedLogWriter.WriteLog(logEntry);
            }
        }
    }
}
