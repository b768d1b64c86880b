/*
 * Names one writer and the severity it should get inside an assignments group. The values are
 * stored without checks.
 */
namespace Norlebex.General.Logging.Management
{
    public class LogWriterAssignment
    {
        public LogWriterAssignment(string logWriterName, LogSeverity severity)
        {
            LogWriterName = logWriterName;
            Severity = severity;
        }

        public string LogWriterName { get; private set; }
        public LogSeverity Severity { get; private set; }
    }
}
